/*
 * Evaluates one slot reel: a stop on the current reel strip fills a linked list of visible symbol
 * ids, with per-reel substitutions tried before the reel data's default ones. A strip can be
 * swapped and later restored to the one given at construction. Locking replaces the incoming stop
 * with a stored one, and reels whose data enables reel locking stay locked at the configured stop
 * whatever Lock or Unlock are given. GetSymbols hands out the same list that the replace methods
 * edit.
 */
namespace Welnetec.Slots.Reels.V1
{
    using System.Collections.Generic;

    public class EvalReel
    {
        protected ReelData Data;
        protected ReelStripData CurrentReelStrip;
        protected ReelStripData OriginalReelStrip;
        /// <summary>
        /// Strip index of the topmost visible segment, set on each normal populate.
        /// </summary>
        protected int FirstVisibleStop;
        protected bool Locked;
        /// <summary>
        /// Stop used instead of the incoming stop while Locked is set.
        /// </summary>
        protected int LockedStop;
        /// <summary>
        /// Per-reel overrides keyed by strip symbol, checked before Data.DefaultSubstitutions.
        /// </summary>
        protected Dictionary<string, string> Substitutions;
        protected LinkedList<string> Symbols;

        public EvalReel(ReelData data, ReelStripData reelStrip)
        {
            Data = data;
            CurrentReelStrip = reelStrip;
            OriginalReelStrip = reelStrip;
            Symbols = new LinkedList<string>();
            Substitutions = new Dictionary<string, string>();
            if (Data.IsReelLocking)
            {
                Locked = true;
                LockedStop = Data.ReelLockingStop;
            }
        }

        public int Id
        {
            get { return Data.Id; }
        }

        /// <summary>
        /// Returns the stop under the home segment, or 0 for a tumble, which leaves Symbols as they
        /// were.
        /// </summary>
        public int Populate(int randomNumber, bool tumble)
        {
            int result;
            if (tumble)
            {
                result = PopulateTumble();
            }
            else
            {
                result = PopulateNormal(randomNumber);
            }

            return result;
        }

        /// <summary>
        /// Restores the original strip and empties Symbols; substitutions and lock state are kept.
        /// </summary>
        public void Reset()
        {
            ResetReelStrip();
            Symbols.Clear();
        }

        public LinkedList<string> GetSymbols()
        {
            return Symbols;
        }

        public void ChangeReelStrip(ReelStripData reelStrip)
        {
            // A null strip is ignored, so the current strip stays in use.
            if (reelStrip == null)
            {
                return;
            }

            CurrentReelStrip = reelStrip;
        }
        public void ResetReelStrip()
        {
            CurrentReelStrip = OriginalReelStrip;
        }

        public void ReplaceAllSymbols(string replacementSymbol)
        {
            Symbols.Clear();

            for (int i = 0; i < Data.VisibleSegments; i++)
            {
                Symbols.AddLast(replacementSymbol);
            }

        }

        /// <summary>
        /// Index 0 is the topmost visible segment, matching the order PopulateNormal adds symbols
        /// in.
        /// </summary>
        public void ReplaceSymbolByIndex(string replacementSymbol, int index)
        {
            List<string> newSymbols = new List<string>();

            foreach (string symbol in Symbols){
                newSymbols.Add(symbol);
            }

            // An out-of-range index throws here, before Symbols is cleared, so the list is left
            // unchanged.
            newSymbols[index] = replacementSymbol;

            Symbols.Clear();

            for (int i = 0; i < newSymbols.Count; i++)
            {
                Symbols.AddLast(newSymbols[i]);
            }

        }

        public void SetSymbolSubstitutions(Dictionary<string, string> symbolSubstitutions)
        {
            foreach (var symbolSubstitution in symbolSubstitutions)
            {
                SetSymbolSubstitution(symbolSubstitution.Key, symbolSubstitution.Value);
            }
        }

        /// <summary>
        /// A second call for the same strip symbol overwrites the earlier replacement.
        /// </summary>
        public void SetSymbolSubstitution(string reelStripSymbol, string replacementSymbol)
        {
            if (Substitutions.ContainsKey(reelStripSymbol))
            {
                Substitutions[reelStripSymbol] = replacementSymbol;
            }
            else
            {
                Substitutions.Add(reelStripSymbol, replacementSymbol);
            }
        }

        public void RemoveSymbolSubstitution(string reelStripSymbol)
        {
            if (Substitutions.ContainsKey(reelStripSymbol))
            {
                Substitutions.Remove(reelStripSymbol);
            }
        }

        public void RemoveAllSymbolSubstitutions()
        {
            Substitutions.Clear();
        }

        /// <summary>
        /// Same as ReplaceSymbolByIndex with the arguments in the other order.
        /// </summary>
        public void ReplaceSymbolAtLocation(int segmentIndex, string replacementSymbol)
        {
            ReplaceSymbolByIndex(replacementSymbol, segmentIndex);

        }
        /// <summary>
        /// On reels configured for locking, the given stop is ignored in favour of the configured
        /// one.
        /// </summary>
        public void Lock(int stop)
        {
            Locked = true;
            if (Data.IsReelLocking)
            {
                LockedStop = Data.ReelLockingStop;
            }
            else
            {
                LockedStop = stop;
            }
        }

        /// <summary>
        /// Has no effect on reels configured for locking; they stay locked.
        /// </summary>
        public void Unlock()
        {
            if (Data.IsReelLocking)
            {
                Locked = true;
            }
            else
            {
                Locked = false;
            }
        }

        protected int PopulateNormal(int stop)
        {
            int workingStop = stop;

            if (Locked)
            {
                workingStop = LockedStop;
            }

            // Stepping back by HomeSegment puts the landed stop at position HomeSegment in
            // Symbols; for example, stop 10 with HomeSegment 1 and three visible segments reads
            // stops 9, 10 and 11.
            FirstVisibleStop = ReelStopExtentions.AdjustReelStop(workingStop, -Data.HomeSegment, CurrentReelStrip);

            // Clear out reel symbols for next cascade
            Symbols.Clear();

            // Use stop to derive symbols
            for (int i = 0; i < Data.VisibleSegments; i++)
            {
                string symbolId = GetSymbolId(ReelStopExtentions.AdjustReelStop(FirstVisibleStop, i, CurrentReelStrip));
                Symbols.AddLast(symbolId);
            }

            // Wrapped again, so a stop below HomeSegment comes back as itself.
            return ReelStopExtentions.AdjustReelStop(FirstVisibleStop, Data.HomeSegment, CurrentReelStrip);
        }

        protected int PopulateTumble()
        {
            return 0;
        }

        /// <summary>
        /// Only one mapping is applied, with no chaining, and a per-reel substitution hides any
        /// default for the same symbol.
        /// </summary>
        protected string GetSymbolId(int stop)
        {
            string symbolId = CurrentReelStrip.GetSymbol(stop);

            // Check for substitutions
            if (Substitutions.ContainsKey(symbolId))
            {
                symbolId = Substitutions[symbolId];
            }
            else if (Data.DefaultSubstitutions.ContainsKey(symbolId))
            {
                symbolId = Data.DefaultSubstitutions[symbolId];
            }

            return symbolId;
        }

        public ReelData GetReelData()
        {
            return Data;
        }
    }
}
