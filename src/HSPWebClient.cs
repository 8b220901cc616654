using EVDANO.Hsp;

/// <summary>
/// Provides a way to access to a web sites.
/// </summary>
public class HSPWebClient {
    /// <summary>
    /// Checks if the url is supported.
    /// </summary>
    /// <returns><c>true</c> if this url is supported; otherwise, <c>false</c>.</returns>
    /// <param name="url">URL.</param>
    public static bool IsSupportedURI(string url)
    {    		
        // Reads a bool from the native layer with code 20, the same code Process uses for its
        // call.
        return HspNativeBridge.UtilGet<bool>(20, url);
    }

	/// <summary>
	/// Process the specified url with callback.
	/// </summary>
	/// <param name="url">URL.</param>
	/// <param name="callback">Callback.</param>
	public static void Process(string url, HSPWebClientCB callback) {
	    // The callback goes to the native layer with the url, and its OnResult receives the result
	    // later.
	    HspNativeBridge.UtilCall(20, callback, url);
    }

    public interface HSPWebClientCB{
		/// <summary>
		/// Raises the result event.
		/// </summary>
		/// <param name="javaScript">Java script.</param>
		/// <param name="result">Result.</param>
		void OnResult(string javaScript, HSPResult result);
	}

}
