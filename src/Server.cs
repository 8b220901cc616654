/// <summary>
/// Represents the constant hostnames of the servers.
/// </summary>
public static class Server {

	public const string RAW_SERVER      = "https://dev.game-backend.example:4443/";
	public const string RAW_TCP_SERVER  = "wss://dev.game-backend.example:1443/";

	public const string RAW_CMS_SERVER  = "http://dev.game-backend.example:4002/";

	public const string CMS_KEY			= "<CMS_KEY>"; // for uploading files
    public const string ADOFFERS_CNAME = "design";

    /// <summary>
    /// Each host below is built on first read and cached, so AppData is initialized at that moment
    /// and a later change to the app version is not reflected.
    /// </summary>
    static string _server = null;
    static string _tcpServer = null;
    static string _cmsServer = null;
    public static string SERVER { get { if (_server == null) { _server = VersionedString(RAW_SERVER); } return _server; } }
    public static string TCP_SERVER { get { if (_tcpServer == null) { _tcpServer = VersionedString(RAW_TCP_SERVER); } return _tcpServer; } }
    public static string CMS_SERVER { get { if (_cmsServer == null) { _cmsServer = VersionedString(RAW_CMS_SERVER); } return _cmsServer; } }
  
	/// <summary>
	/// Replaces every "#V" in target with the app version, dots turned to dashes, so "1.4.2" gives
	/// "1-4-2"; AppData is initialized first if needed, and null stays null.
	/// </summary>
	public static string VersionedString( string target )
    {
        if (target == null)
        {
            return null;
        }
        if ( !AppData.Initialized)
        {
            AppData.Initialize();
        }
        return target.Replace("#V", AppData.AppVersion.Replace('.', '-'));
    }
}
