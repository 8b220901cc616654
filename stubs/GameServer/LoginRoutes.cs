// Stand-in for the game's server (plain, in memory): login, logout and account switch. A platform member number
// seen for the first time gets a new player; a login opens a session whose key the later requests carry.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public partial class GameServerHost
    {
        private const int FacebookLoginType = 2;

        private long _lastUserId = 10000;
        private readonly Dictionary<long, long> _userOfMember = new Dictionary<long, long>();
        private readonly Dictionary<string, long> _sessions = new Dictionary<string, long>();

        // Number of logins and account switches answered, for tests.
        public int LoginCount { get; private set; }
        public int LogoutCount { get; private set; }
        public int SwitchCount { get; private set; }

        partial void AddLoginRoutes()
        {
            Handle("login", Login);
            Handle("logout", Logout);
            Handle("switchAccount", SwitchAccount);
        }

        private Dictionary<string, object> Login(Dictionary<string, object> request)
        {
            LoginCount++;
            long sno = Convert.ToInt64(request["sno"]);
            if (sno == 0 || string.IsNullOrEmpty(request["accessToken"] as string))
            {
                return Result(21);
            }

            long userId;
            bool isNewUser = !_userOfMember.TryGetValue(sno, out userId);
            if (isNewUser)
            {
                userId = ++_lastUserId;
                _userOfMember[sno] = userId;
                Players[userId] = new Dictionary<string, object>
                {
                    { "userId", userId }, { "userName", "Player" + userId }, { "profileImageUrl", string.Empty },
                    { "coin", StartCoin }, { "sno", sno }, { "loginType", request["loginType"] }, { "idpUserId", request["loginId"] }
                };
            }

            string authKey = Guid.NewGuid().ToString("N");
            _sessions[authKey] = userId;
            Dictionary<string, object> reply = Result(0);
            reply["serverTime"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            reply["contentsState"] = new Dictionary<string, object>();
            reply["userData"] = Players[userId];
            reply["isNewUser"] = isNewUser;
            reply["authKey"] = authKey;
            reply["machines"] = LobbyMachines();
            return reply;
        }

        private Dictionary<string, object> Logout(Dictionary<string, object> request)
        {
            LogoutCount++;
            object session;
            if (request.TryGetValue("__session", out session))
            {
                _sessions.Remove((string)session);
            }
            return Result(0);
        }

        // The player of the member sno becomes the Facebook account loginId.
        private Dictionary<string, object> SwitchAccount(Dictionary<string, object> request)
        {
            SwitchCount++;
            object session;
            long userId;
            if (!request.TryGetValue("__session", out session) || !_sessions.ContainsKey((string)session))
            {
                return Result(13);
            }
            if (!_userOfMember.TryGetValue(Convert.ToInt64(request["sno"]), out userId))
            {
                return Result(10);
            }

            Players[userId]["loginType"] = (long)FacebookLoginType;
            Players[userId]["idpUserId"] = request["loginId"];
            Dictionary<string, object> reply = Result(0);
            reply["userData"] = Players[userId];
            return reply;
        }

        private static Dictionary<string, object> Result(int code)
        {
            return new Dictionary<string, object> { { "resultCode", code } };
        }

        // The lobby's machines, from the same data file as getLobbyInfo.
        private static object LobbyMachines()
        {
            object machines;
            return ReadData("lobby").TryGetValue("machines", out machines) ? machines : new List<object>();
        }
    }
}
