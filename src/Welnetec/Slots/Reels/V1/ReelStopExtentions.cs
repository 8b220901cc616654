namespace Welnetec.Slots.Reels.V1
{
    public static class ReelStopExtentions
    {
        /// <summary>
        /// Moves a stop by offset, wrapping around the strip both ways.
        /// </summary>
        public static int AdjustReelStop(this int stop, int offset, ReelStripData reelStrip)
        {
            int length = reelStrip.Length;
            return ((stop + offset) % length + length) % length;
        }
    }
}
