// Stand-in for the HSP platform SDK (plain, in memory): the native bridge of its Unity plugin, device side. Code 20
// is the web client: whether a URL is one the platform handles (by its scheme), and processing it.
using System;
using UnityEngine;

namespace EVDANO.Hsp
{
    public static class HspNativeBridge
    {
        private const int WEB_CLIENT = 20;
        private const int NOT_SUPPORTED = 4099;
        private static readonly string[] _schemes = { "hsp", "hspapp" };

        public static T UtilGet<T>(int apiCode, params object[] args)
        {
            if (apiCode == WEB_CLIENT)
            {
                return (T)(object)IsPlatformUrl(args[0] as string);
            }
            return default(T);
        }

        public static void UtilCall(int apiCode, object callback, params object[] args)
        {
            HSPWebClient.HSPWebClientCB webClient = callback as HSPWebClient.HSPWebClientCB;
            if (apiCode != WEB_CLIENT || webClient == null)
            {
                return;
            }
            string url = args[0] as string;
            bool supported = IsPlatformUrl(url);
            Debug.Log(string.Format("[HSP] web client {0} {1}", supported ? "processes" : "cannot process", url));
            // The script the page runs to hand the result back to itself.
            string script = supported ? string.Format("hsp.onResult('{0}');", url) : null;
            HSPResult result = new HSPResult(supported ? 0 : NOT_SUPPORTED);
            Host.Post(() => webClient.OnResult(script, result));
        }

        private static bool IsPlatformUrl(string url)
        {
            Uri uri;
            return Uri.TryCreate(url, UriKind.Absolute, out uri) && Array.IndexOf(_schemes, uri.Scheme) >= 0;
        }
    }
}
