/*
 * Names a symbol's place in the window by reel and segment, with value equality so separate
 * instances at one place match as keys.
 */
namespace Welnetec.Slots.Reels.V1
{
    /// <summary>
    /// A symbol's place in the window; equal places are equal keys.
    /// </summary>
    public class SymbolVertexData
    {
        public SymbolVertexData(int reel, int segment)
        {
            Reel = reel;
            Segment = segment;
        }

        public int Reel { get; protected set; }
        public int Segment { get; protected set; }

        public override bool Equals(object obj)
        {
            SymbolVertexData other = obj as SymbolVertexData;
            return other != null && other.Reel == Reel && other.Segment == Segment;
        }

        public override int GetHashCode()
        {
            // * binds before ^; e.g. reel 1, segment 2 gives 397 ^ 2 = 399.
            return Reel * 397 ^ Segment;
        }
    }
}
