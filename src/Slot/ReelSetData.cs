/*
 * Holds the symbol strips of every reel set, keyed by reel-set index and built from a list of
 * NET_SlotInfo_ReelSet; set 0 is required and serves as the fallback for unknown ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Slot
{
    public class ReelSetData
    {
        Dictionary<int, string[][]> _reelData;

        public int ReelCount { get; private set; }

        public ReelSetData(List<NET_SlotInfo_ReelSet> reelSets)
        {
            _reelData = new Dictionary<int, string[][]>();

            for (int i = 0; i < reelSets.Count; i++)
            {
                // Only indices 0 to Count - 1 are looked up, each matched by its reelSetIndex
                // rather than its list position.
                NET_SlotInfo_ReelSet reelSet = reelSets.Find((o) => { return (o.reelSetIndex == i); });
                _reelData[i] = ParseReelSymbolSet(reelSet);
            }

            if (!_reelData.ContainsKey(0))
            {
                // An empty list leaves the map empty, so construction fails here.
                throw new InvalidOperationException("Missing Default ReelSet 0");
            }

            // The number of strips in set 0 is taken as the reel count.
            ReelCount = _reelData[0].Length;
        }

        public string[][] GetReelSet(int id)
        {
            if (_reelData.ContainsKey(id))
            {
                return _reelData[id];
            }
            else
            {
                Debug.LogWarning(string.Format("Missing reel set ID (valid for Wild Reels): {0}", id));
                return _reelData[0];
            }

        }

        private string[][] ParseReelSymbolSet(NET_SlotInfo_ReelSet reelSet)
        {
            string[][] dataStrip = new string[reelSet.reelStrips.Count][];

            for (int i = 0; i < reelSet.reelStrips.Count; i++)
            {
                dataStrip[i] = reelSet.reelStrips[i].symbols.ToArray();
            }

            return dataStrip;
        }
    }
}
