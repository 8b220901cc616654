namespace Welnetec.Slots.Reels.V1
{
    using System.Collections.Generic;

    /// <summary>
    /// One reel's strip of symbol names, indexed by stop.
    /// </summary>
    public class ReelStripData
    {
        public ReelStripData(List<string> symbols)
        {
            Symbols = symbols;
        }

        public List<string> Symbols { get; protected set; }

        public int Length
        {
            get { return Symbols.Count; }
        }

        public string GetSymbol(int stop)
        {
            return Symbols[stop];
        }
    }
}
