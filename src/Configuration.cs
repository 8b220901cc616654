using System;

/// <summary>
/// The build's settings. Zone, app type and market are set by the host before first use, or read from GAME_ZONE,
/// GAME_APP_TYPE and GAME_MARKET (default: the global app type in the alpha zone on Google); the server address comes
/// from the platform at login, or from GAME_SERVER_URL.
/// </summary>
public static class Configuration
{
    public enum Zones
    {
        Real,
        Alpha
    }

    public enum AppTypes
    {
        DrametorSlotsKr,
        HangameSlotsKr,
        DrametorSlotsGlobal
    }

    public enum MarketTypes
    {
        Google,
        One
    }

    public const string GAME_VERSION = "100";
    public const int GAME_NO = 1;
    public const string GAME_ID = "DRAMETORSLOTS";
    public const string PRODUCT_NAME = "Drametor Slots";
    public const string TOAST_IMAGE_APP_SECRET = "";
    public const string FB_APP_ID = "100000000000001";

    private static string _serverAddress;

    public static Zones Zone { get; set; } = Setting("GAME_ZONE", Zones.Alpha);

    public static AppTypes AppType { get; set; } = Setting("GAME_APP_TYPE", AppTypes.DrametorSlotsGlobal);

    public static MarketTypes Market { get; set; } = Setting("GAME_MARKET", MarketTypes.Google);

    /// <summary>
    /// The shared feed's page; {0} is the feed type's name.
    /// </summary>
    public static string FEED_LINK
    {
        get { return ServerAddress + "feed/{0}"; }
    }

    public static string ServerAddress
    {
        get { return _serverAddress ?? Environment.GetEnvironmentVariable("GAME_SERVER_URL"); }
        set { _serverAddress = value; }
    }

    private static T Setting<T>(string name, T fallback) where T : struct
    {
        T value;
        return Enum.TryParse(Environment.GetEnvironmentVariable(name), out value) ? value : fallback;
    }
}
