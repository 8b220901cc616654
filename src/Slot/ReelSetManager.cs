/*
 * Chooses reel strips for the current game mode and tracks which reels need new ones. The
 * constructor loads a ReelSetData for the normal and freespin lists in SlotData when they are
 * non-empty, and turns the default symbol swaps into one name-to-name map per reel. Key picks the
 * active set, per-reel set ids arrive through GetChangedReels, and every strip handed out is a
 * clone with that reel's swaps applied. Changes collect in _changed and _allChanged until
 * CompleteSwaps clears them.
 */
using System.Collections.Generic;

namespace Slot
{
    public class ReelSetManager
    {
        private const string NORMAL = "normal";

        protected Dictionary<string, ReelSetData> _reelSets;
        protected int _reelCount;
        protected string _activeSet = NORMAL;
        protected List<Dictionary<string, string>> _swaps;

        /// <summary>
        /// Reel index to reel-set id; a reel with no entry uses set 0.
        /// </summary>
        protected Dictionary<int, int> _currentSets = new Dictionary<int, int>();
        /// <summary>
        /// Reels whose strip changed since the last CompleteSwaps.
        /// </summary>
        protected HashSet<int> _changed = new HashSet<int>();

        protected bool _allChanged;

        public ReelSetManager()
        {
            _reelSets = new Dictionary<string, ReelSetData>();

            if (SlotData.symbol.reelSets.normal.Count != 0)
            {
                _reelSets[NORMAL] = new ReelSetData(SlotData.symbol.reelSets.normal);
            }
            if (SlotData.symbol.reelSets.freespin.Count != 0)
            {
                _reelSets["freespin"] = new ReelSetData(SlotData.symbol.reelSets.freespin);
            }

            if (SlotData.symbol.symbolSwapDefault.Count != 0)
            {
                _swaps = new List<Dictionary<string, string>>();

                for (int i = 0; i < SlotData.symbol.symbolSwapDefault.Count; i++)
                {
                    _swaps.Add(SlotData.symbol.symbolSwapDefault[i].swaps.ConvertToDictionary());
                }
            }
        }

        /// <summary>
        /// An unknown key falls back to the normal set, and if normal was not loaded either the
        /// dictionary lookup throws. Every read refreshes _reelCount, which GetChangedReels loops
        /// over, so that method covers no reels until something has read ActiveSet.
        /// </summary>
        protected ReelSetData ActiveSet
        {
            get
            {
                if (_reelSets.ContainsKey(_activeSet))
                {
                    _reelCount = _reelSets[_activeSet].ReelCount;
                    return _reelSets[_activeSet];
                }
                else
                {
                    _reelCount = _reelSets[NORMAL].ReelCount;
                    return _reelSets[NORMAL];
                }
            }
        }

        public List<Dictionary<string, string>> Swaps
        {
            set
            {
                // Runs before the swap list is replaced, so reels with added or altered mappings
                // are marked changed; only keys present in the new maps are compared.
                CheckSwapChanges(value);
                _swaps = value;
            }
        }

        /// <summary>
        /// null selects the normal set; a different key marks every reel as changed until
        /// CompleteSwaps.
        /// </summary>
        public string Key
        {
            set
            {
                // Example: switching from normal to freespin sets _allChanged, and switching back
                // before CompleteSwaps leaves it set.
                var key = value != null ? value : NORMAL;
                _allChanged = _allChanged || _activeSet != key;
                _activeSet = key;
            }
        }

        /// <summary>
        /// Returns every strip of reel set id from the active set, cloned so applying swaps never
        /// alters the stored data. Swap map i applies to strip i, so when any swaps exist there
        /// must be a map for each strip.
        /// </summary>
        public string[][] GetReelSet(int id)
        {
            var reelSet = ActiveSet.GetReelSet(id);

            var strips = new string[reelSet.Length][];
            for (int i = 0; i < reelSet.Length; i++)
            {
                strips[i] = reelSet[i].Clone() as string[];
            }

            if (_swaps != null && _swaps.Count != 0)
            {
                for (int i = 0; i < strips.Length; i++)
                {
                    for (int j = 0; j < strips[i].Length; j++)
                    {
                        if (_swaps[i].ContainsKey(strips[i][j]))
                        {
                            strips[i][j] = _swaps[i][strips[i][j]];
                        }
                    }
                }
            }

            return strips;
        }

        /// <summary>
        /// Updates the per-reel set ids from swaps and returns the current strip of each changed
        /// reel, or of every reel after a key change. Example: with reel 2 on set 1, a map without
        /// reel 2 marks it changed and drops it back to set 0, while a new entry of 0 for a reel
        /// with no entry is no change. Changed reels keep being returned until CompleteSwaps.
        /// </summary>
        public Dictionary<int, string[]> GetChangedReels(Dictionary<int, int> swaps)
        {
            for (int i = 0; i < _reelCount; i++)
            {
                if (swaps.ContainsKey(i))
                {
                    if (!_currentSets.ContainsKey(i))
                    {
                        if (swaps[i] != 0)
                        {
                            _changed.Add(i);
                            _currentSets[i] = swaps[i];
                        }
                    }
                    else
                    {
                        if (swaps[i] != _currentSets[i])
                        {
                            _changed.Add(i);
                            _currentSets[i] = swaps[i];
                        }
                    }
                }
                else
                {
                    if (_currentSets.ContainsKey(i))
                    {
                        if (_currentSets[i] != 0)
                        {
                            _changed.Add(i);
                        }
                        _currentSets.Remove(i);
                    }
                }
            }

            var dict = new Dictionary<int, string[]>();

            if (_allChanged)
            {
                for (int i = 0; i < _reelCount; i++)
                {
                    dict[i] = GetCurrentStrip(i);
                }
            }
            else
            {
                foreach (var id in _changed)
                {
                    dict[id] = GetCurrentStrip(id);
                }
            }

            return dict;
        }

        public void CompleteSwaps()
        {
            _allChanged = false;
            _changed.Clear();
        }

        protected void CheckSwapChanges(List<Dictionary<string, string>> newSwaps)
        {
            for (int i = 0; i < newSwaps.Count; i++)
            {
                foreach (var kvp in newSwaps[i])
                {
                    if (_swaps == null || i >= _swaps.Count || !_swaps[i].ContainsKey(kvp.Key) || _swaps[i][kvp.Key] != kvp.Value)
                    {
                        _changed.Add(i);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Looks up set id in the active set and clones strip reelId with that reel's swaps
        /// applied.
        /// </summary>
        protected string[] GetReelStrip(int id, int reelId)
        {
            var ret = ActiveSet.GetReelSet(id)[reelId].Clone() as string[];

            if (_swaps != null && _swaps.Count != 0)
            {
                for (int i = 0; i < ret.Length; i++)
                {
                    if (_swaps[reelId].ContainsKey(ret[i]))
                    {
                        ret[i] = _swaps[reelId][ret[i]];
                    }
                }
            }

            return ret;
        }

        protected string[] GetCurrentStrip(int reelId)
        {
            int set = _currentSets.ContainsKey(reelId) ? _currentSets[reelId] : 0;
            return GetReelStrip(set, reelId);
        }
    }
}
