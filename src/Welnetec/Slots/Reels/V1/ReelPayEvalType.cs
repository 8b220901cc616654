namespace Welnetec.Slots.Reels.V1
{
    /// <summary>
    /// How a reel win was evaluated: along a payline or any way.
    /// </summary>
    public enum ReelPayEvalType
    {
        Payline,
        AnyWay,
    }
}
