namespace Welnetec.Slots.Reels.V1
{
    using System.Collections.Generic;

    /// <summary>
    /// One reel's window: how many segments show, which of them sits on the stop, whether the reel
    /// is locked to a stop, and the symbol substitutions it always applies.
    /// </summary>
    public class ReelData
    {
        public ReelData(int id, int visibleSegments, int homeSegment, Dictionary<string, string> defaultSubstitutions,
            bool isReelLocking = false, int reelLockingStop = 0)
        {
            Id = id;
            VisibleSegments = visibleSegments;
            HomeSegment = homeSegment;
            DefaultSubstitutions = defaultSubstitutions;
            IsReelLocking = isReelLocking;
            ReelLockingStop = reelLockingStop;
        }

        public int Id { get; protected set; }
        public int VisibleSegments { get; protected set; }
        public int HomeSegment { get; protected set; }
        public Dictionary<string, string> DefaultSubstitutions { get; protected set; }
        public bool IsReelLocking { get; protected set; }
        public int ReelLockingStop { get; protected set; }
    }
}
