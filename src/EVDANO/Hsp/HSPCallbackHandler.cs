using System.Collections.Generic;

namespace EVDANO.Hsp
{
	public class HSPCallbackHandler {
		/// <summary>
		/// Handles start at 0 and grow by one per registration; they are never reused, even after
		/// UnregisterCallback.
		/// </summary>
		private static int handle = 0;
		private static Dictionary<int, object> callbackDic = new Dictionary<int, object> ();

		/// <summary>
		/// Register the specified callback to this class.
		/// </summary>
		/// <param name="callback">Callback.</param>
		public static int RegisterCallback(object callback) {

			// A null callback is not stored and gets -1, so callers must treat -1 as no handle.
			if (callback != null) {
				callbackDic.Add (handle, callback);
				// Returns the handle just used, then increments it for the next registration.
				return handle++;
			}

			return -1;
		}

		/// <summary>
		/// Returns the callback related to the handle
		/// </summary>
		public static object GetCallback(int handle){
			// An unknown or removed handle yields null instead of throwing.
			if (callbackDic.ContainsKey (handle)) {
				return callbackDic [handle];
			}
			return null;	
		}

		/// <summary>
		/// Unregister the callback related to the handle.
		/// </summary>
		/// <param name="handle">Handle.</param>
		public static void UnregisterCallback(int handle) {
			if (callbackDic.ContainsKey (handle)) {
				callbackDic.Remove (handle);
			}
		}
	}
}
