// Stand-in for the Facebook SDK for Unity (plain, in memory): graph queries on a small graph of the player
// and friends, the share and app-request dialogs. Answers come on a later frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Facebook.Unity
{
    public static partial class FB
    {
        private const string NOT_LOGGED_IN = "Not logged in";

        // Host/test: the player's locale, friends and invitable people (id -> name), and whether the player
        // cancels the next share or request dialog.
        public static string PlayerLocale = "en_US";
        public static Dictionary<string, string> Friends = NewFriends();
        public static Dictionary<string, string> InvitableFriends = NewInvitableFriends();
        public static bool CancelNextDialog;

        private static int _lastId;

        public static void ResetGraph()
        {
            PlayerLocale = "en_US";
            Friends = NewFriends();
            InvitableFriends = NewInvitableFriends();
            CancelNextDialog = false;
        }

        private static Dictionary<string, string> NewFriends()
        {
            return new Dictionary<string, string> { { "100002", "Alice" }, { "100003", "Bob" } };
        }

        private static Dictionary<string, string> NewInvitableFriends()
        {
            return new Dictionary<string, string> { { "200001", "Carol" }, { "200002", "Dave" }, { "200003", "Erin" } };
        }

        /// <summary>
        /// Answers /me?fields=locale, /me/friends and /me/invitable_friends (limit, picture width and height)
        /// in the Graph API's JSON shape.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            string raw = null;
            string error = null;
            if (!IsLoggedIn)
            {
                error = NOT_LOGGED_IN;
            }
            else if (query.StartsWith("/me?"))
            {
                raw = MiniJSON.Json.Serialize(new Dictionary<string, object> { { "locale", PlayerLocale }, { "id", AccessToken.CurrentAccessToken.UserId } });
            }
            else if (query.StartsWith("/me/friends?") || query.StartsWith("/me/invitable_friends?"))
            {
                // Only these three query forms get an answer, built from the in-memory lists; any
                // other query gets an error here instead of reaching the Graph API.
                raw = People(query.StartsWith("/me/friends?") ? Friends : InvitableFriends, query);
            }
            else
            {
                error = "Unsupported query " + query;
            }
            Debug.Log(string.Format("[FB] {0} {1}: {2}", method, query, error ?? raw));
            Host.Post(() => callback(new GraphResult(raw, error)));
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            Debug.Log(string.Format("[FB] share {0} \"{1}\": {2}", contentURL, contentTitle, contentDescription));
            string raw = Dialog(() => "{\"postId\":\"" + AccessToken.CurrentAccessToken.UserId + "_" + ++_lastId + "\"}");
            Host.Post(() => callback(new GraphResult(raw, raw == null ? NOT_LOGGED_IN : null)));
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            string ids = to == null ? string.Empty : string.Join(",", to);
            Debug.Log(string.Format("[FB] app request to {0}: {1}", ids, message));
            string raw = Dialog(() => MiniJSON.Json.Serialize(new Dictionary<string, object> { { "request", (++_lastId).ToString() }, { "to", ids } }));
            Host.Post(() => callback(new GraphResult(raw, raw == null ? NOT_LOGGED_IN : null)));
        }

        // A dialog's answer: null when not logged in, cancelled when told so, else the posted id.
        private static string Dialog(Func<string> posted)
        {
            bool cancelled = CancelNextDialog;
            CancelNextDialog = false;
            if (!IsLoggedIn)
            {
                return null;
            }
            return cancelled ? "{\"cancelled\":true}" : posted();
        }

        private static string People(Dictionary<string, string> people, string query)
        {
            // The stub always includes a picture entry, with an empty width and height in its url
            // when the query asks for no picture size; the Graph API returns only the fields that
            // the query names.
            Match size = Regex.Match(query, @"picture\.width\((\d+)\)\.height\((\d+)\)");
            Match limit = Regex.Match(query, @"limit=(\d+)");
            List<object> data = people.Take(limit.Success ? int.Parse(limit.Groups[1].Value) : people.Count).Select(p => (object)new Dictionary<string, object>
            {
                { "id", p.Key },
                { "name", p.Value },
                { "picture", new Dictionary<string, object> { { "data", new Dictionary<string, object>
                {
                    { "url", string.Format("http://localhost/{0}/picture?width={1}&height={2}", p.Key, size.Groups[1].Value, size.Groups[2].Value) },
                } } } },
            }).ToList();
            return MiniJSON.Json.Serialize(new Dictionary<string, object> { { "data", data } });
        }
    }
}
