public enum BonusType
{
    /// <summary>
    /// Set to -1 so the named bonuses keep ordinals 0, 1 and 2.
    /// </summary>
    Unknown = -1,
    /// <summary>
    /// time-limited bonus
    /// </summary>
    [StringValue("timedBonus")]
    TimedBonus,

    /// <summary>
    /// daily-bonus
    /// </summary>
    [StringValue("dailyLoginBonus")]
    DailyBonus,

    /// <summary>
    /// gacha-box
    /// </summary>
    [StringValue("gachaBonus")]
    GachaBonus,
}
