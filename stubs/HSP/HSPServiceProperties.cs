// Stand-in for the HSP platform SDK (plain, in memory): the service properties the platform hands out at sign-in;
// every address is on the game server stand-in, read from the env var GAME_SERVER_URL.
using System;

public class HSPServiceProperties
{
    public enum HSPLaunchingState
    {
        HSP_LAUNCHINGSTATE_OK,
        HSP_LAUNCHINGSTATE_CLIENT_LATESET_VERSION_EXIST
    }

    public enum HSPWebName
    {
        HSP_WEBNAME_DOWNLOAD_URL,
        HSP_WEBNAME_SMART_TERMS_URL,
        HSP_WEBNAME_PERSONAL_INFO_COLLECTION_URL,
        HSP_WEBNAME_FAQ_URL
    }

    public enum HSPServerName
    {
        HSP_SERVERNAME_GAMESVR
    }

    // Host/test: what the platform says of this client's version.
    public static HSPLaunchingState LaunchingState { get; set; }

    public HSPLaunchingState GetLaunchingState()
    {
        return LaunchingState;
    }

    public string GetServerAddress(HSPServerName serverName)
    {
        return Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? string.Empty;
    }

    // e.g. HSP_WEBNAME_DOWNLOAD_URL -> <game server>/web/download_url
    public string GetWebURL(HSPWebName webName)
    {
        return WebPage(webName.ToString().Substring("HSP_WEBNAME_".Length).ToLowerInvariant());
    }

    internal static string WebPage(string page)
    {
        string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
        return string.IsNullOrEmpty(server) ? string.Empty : server.TrimEnd('/') + "/web/" + page;
    }
}
