// Stand-in for the HSP platform SDK (plain, in memory): the settings the game gives before creating the SDK.
public static class HSPConfiguration
{
    public static HSPLaunchingZoneType LaunchingZone { get; set; }
    public static string MarketCode { get; set; }
    public static string StoreId { get; set; }
    public static HSPLogLevelType LogLevel { get; set; }
}
