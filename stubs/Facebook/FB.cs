// Stand-in for the Facebook SDK for Unity (plain, in memory): init and sign-in part (graph, share and app
// requests are in FB.Graph.cs). Answers come on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public static partial class FB
    {
        // Host/test: the Facebook account the player signs in with, and whether the player cancels the next
        // login dialog.
        public static string PlayerId = "100001";
        public static bool CancelNextLogin;

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void Init(string appId, bool cookie = true, bool logging = true, bool status = true, bool xfbml = false, bool frictionlessRequests = true, string authResponse = null, string javascriptSDKLocale = "en_US", HideUnityDelegate onHideUnity = null, InitDelegate onInitComplete = null)
        {
            Debug.Log(string.Format("[FB] init app {0}", appId));
            Host.Post(() =>
            {
                IsInitialized = true;
                if (onInitComplete != null)
                {
                    onInitComplete();
                }
            });
        }

        public static void ActivateApp()
        {
            // Only logs, whereas the SDK sends an app activation event to Facebook.
            Debug.Log("[FB] app activated");
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            // The requested permissions are ignored and the token carries none. IsInitialized is
            // never checked, so a login succeeds even before FB.Init has finished, which the SDK
            // refuses.
            bool cancelled = CancelNextLogin;
            CancelNextLogin = false;
            Host.Post(() =>
            {
                if (!cancelled)
                {
                    AccessToken.CurrentAccessToken = new AccessToken(Guid.NewGuid().ToString("N"), PlayerId);
                }
                Debug.Log(cancelled ? "[FB] login cancelled" : "[FB] logged in as " + PlayerId);
                if (callback != null)
                {
                    callback(new LoginResult(cancelled ? null : AccessToken.CurrentAccessToken));
                }
            });
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            Debug.Log("[FB] logged out");
        }

        public static void Reset()
        {
            IsInitialized = false;
            AccessToken.CurrentAccessToken = null;
            PlayerId = "100001";
            CancelNextLogin = false;
        }

        public static class Mobile
        {
            public static void RefreshCurrentAccessToken(FacebookDelegate<IAccessTokenRefreshResult> callback = null)
            {
                Host.Post(() =>
                {
                    if (AccessToken.CurrentAccessToken != null)
                    {
                        AccessToken.CurrentAccessToken = new AccessToken(Guid.NewGuid().ToString("N"), AccessToken.CurrentAccessToken.UserId);
                    }
                    if (callback != null)
                    {
                        callback(new LoginResult(AccessToken.CurrentAccessToken));
                    }
                });
            }
        }
    }
}
