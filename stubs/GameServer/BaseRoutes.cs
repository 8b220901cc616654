// Stand-in for the game's server: its base routes (lobby, slot info, spin, logs) answered from the same data files as
// offline play (src/Resources/Data), and the profile image PUT.
using System;
using System.Collections.Generic;
using System.IO;

namespace GameServer
{
    public partial class GameServerHost
    {
        private const long StartCoin = 500000;
        private readonly Random _random = new Random();

        // Uploaded profile images keyed by userId.
        public Dictionary<long, byte[]> ProfileImages { get; } = new Dictionary<long, byte[]>();

        private void AddBaseRoutes()
        {
            Handle("getLobbyInfo", request => WithUser(ReadData("lobby"), request));
            Handle("getSlotInfo", request => WithUser(ReadData("zeus"), request));
            Handle("spin", Spin);
            Handle("logButton", request => Ok());
            Handle("logPopup", request => Ok());
        }

        // The player of a request (its userId), made with the starting coins on first sight.
        public Dictionary<string, object> PlayerOf(Dictionary<string, object> request)
        {
            long userId = request.ContainsKey("userId") ? Convert.ToInt64(request["userId"]) : 0;
            Dictionary<string, object> player;
            if (!Players.TryGetValue(userId, out player))
            {
                player = new Dictionary<string, object>
                {
                    { "userId", userId }, { "userName", "Guest" + userId }, { "profileImageUrl", string.Empty }, { "coin", StartCoin }
                };
                Players[userId] = player;
            }
            return player;
        }

        public static Dictionary<string, object> Ok()
        {
            return new Dictionary<string, object> { { "resultCode", 0L } };
        }

        private static Dictionary<string, object> ReadData(string name)
        {
            string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Data", name + ".json");
            return (Dictionary<string, object>)Decode(File.ReadAllText(path));
        }

        private Dictionary<string, object> WithUser(Dictionary<string, object> reply, Dictionary<string, object> request)
        {
            reply["resultCode"] = 0L;
            reply["userData"] = new Dictionary<string, object>(PlayerOf(request));
            return reply;
        }

        // A sample spin: its wins scaled by the bet index, the bet taken from the player's coins and the wins added.
        private Dictionary<string, object> Spin(Dictionary<string, object> request)
        {
            Dictionary<string, object> player = PlayerOf(request);
            Dictionary<string, object> reply = ReadData("s" + _random.Next(0, 30));
            var spinResult = (Dictionary<string, object>)reply["spinResult"];
            long betIndex = request.ContainsKey("betIndex") ? Convert.ToInt64(request["betIndex"]) : 0;
            long won = 0;
            foreach (Dictionary<string, object> win in (List<object>)spinResult["w"])
            {
                win["a"] = (long)win["a"] * (betIndex + 1);
                won += (long)win["a"];
            }
            long coin = Convert.ToInt64(player["coin"]) - (request.ContainsKey("betCoin") ? Convert.ToInt64(request["betCoin"]) : 0) + won;
            player["coin"] = coin;
            var update = (Dictionary<string, object>)spinResult["u"];
            update["coin"] = coin;
            update["profileImageUrl"] = player["profileImageUrl"];
            reply["resultCode"] = 0L;
            return reply;
        }

        // PUT profile/{userId}: keeps the image and points the player's profileImageUrl at it.
        private string StoreProfileImage(string path, byte[] data)
        {
            long userId = Convert.ToInt64(path.Substring(path.LastIndexOf('/') + 1));
            lock (_lock)
            {
                ProfileImages[userId] = data;
                PlayerOf(new Dictionary<string, object> { { "userId", userId } })["profileImageUrl"] = Url + path;
            }
            return Encode(new Dictionary<string, object> { { "resultCode", 0L }, { "url", Url + path } });
        }
    }
}
