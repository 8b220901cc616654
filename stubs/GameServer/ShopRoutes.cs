// Stand-in for the game's server (plain, in memory): shop lists from its data file (Data/shop.json), the platform's
// payment notices, and the delivery of what was paid to the player who paid.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public partial class GameServerHost
    {
        // Products paid for and not yet delivered, by platform member number.
        private readonly Dictionary<long, List<string>> _paid = new Dictionary<long, List<string>>();

        // Number of deliveries answered, for tests.
        public int DeliveryCount { get; private set; }

        partial void AddShopRoutes()
        {
            Handle("getUserShop", request => WithResult(ShopData("userShop")));
            Handle("getExtinctionShop", request => WithResult(ShopData("extinctionShop")));
            Handle("platform/paymentNotice", PaymentNotice);
            Handle("purchasedItemDelivery", Deliver);
        }

        // The platform tells that the member paid for the product.
        private Dictionary<string, object> PaymentNotice(Dictionary<string, object> request)
        {
            long memberNo = Convert.ToInt64(request["memberNo"]);
            if (!_paid.ContainsKey(memberNo))
            {
                _paid[memberNo] = new List<string>();
            }
            _paid[memberNo].Add((string)request["productId"]);
            return Ok();
        }

        // Grants the session's player everything paid and not yet delivered.
        private Dictionary<string, object> Deliver(Dictionary<string, object> request)
        {
            DeliveryCount++;
            object session;
            long userId;
            if (!request.TryGetValue("__session", out session) || !_sessions.TryGetValue((string)session, out userId))
            {
                return Result(13);
            }
            Dictionary<string, object> player = Players[userId];
            List<string> paid;
            long memberNo = Convert.ToInt64(player["sno"]);
            if (!_paid.TryGetValue(memberNo, out paid))
            {
                paid = new List<string>();
            }
            _paid.Remove(memberNo);

            long coin = 0;
            long vipPoint = 0;
            long wheelMultiplier = 0;
            var unlocked = new List<object>();
            Dictionary<string, object> shop = ReadData("shop");
            foreach (string productId in paid)
            {
                Dictionary<string, object> item;
                if ((item = Find(shop, "userShop", "shopItemList", "productCode", productId)) != null)
                {
                    coin += Convert.ToInt64(item["totalCoin"]);
                }
                else if ((item = Find(shop, "userShop", "packageList", "productCode", productId)) != null)
                {
                    coin += Convert.ToInt64(item["coin"]);
                }
                else if ((item = Find(shop, "extinctionShop", "shopItemList", "productCode", productId)) != null)
                {
                    coin += Convert.ToInt64(item["coin"]) * (100 + Convert.ToInt64(item["additionalBonus"])) / 100;
                }
                else if ((item = Find(shop, "goldenWheel", "shopData", "productId", productId)) != null)
                {
                    wheelMultiplier = Convert.ToInt64(item["multiple"]);
                }
                if (item != null)
                {
                    vipPoint += Convert.ToInt64(item["vipPoint"]);
                }
                foreach (Dictionary<string, object> machine in (List<object>)LobbyMachines())
                {
                    object salePrice;
                    if (machine.TryGetValue("salePrice", out salePrice) && Matches(salePrice as Dictionary<string, object>, "productId", productId))
                    {
                        unlocked.Add(machine["machineId"]);
                    }
                }
            }

            player["coin"] = Convert.ToInt64(player["coin"]) + coin;
            Dictionary<string, object> reply = Ok();
            reply["increasedCoin"] = coin;
            reply["increasedVipPoint"] = vipPoint;
            reply["increasedVipLevel"] = 0L;
            reply["goldenWheelMultiplier"] = wheelMultiplier;
            reply["unlockMachineIdList"] = unlocked;
            reply["user"] = player;
            return reply;
        }

        private static Dictionary<string, object> ShopData(string list)
        {
            return (Dictionary<string, object>)ReadData("shop")[list];
        }

        private static Dictionary<string, object> WithResult(Dictionary<string, object> reply)
        {
            reply["resultCode"] = 0L;
            return reply;
        }

        // The item of shop[list][items] whose key is productId, or null.
        private static Dictionary<string, object> Find(Dictionary<string, object> shop, string list, string items, string key, string productId)
        {
            foreach (Dictionary<string, object> item in (List<object>)((Dictionary<string, object>)shop[list])[items])
            {
                if (Matches(item, key, productId))
                {
                    return item;
                }
            }
            return null;
        }

        private static bool Matches(Dictionary<string, object> item, string key, string productId)
        {
            object value;
            return item != null && item.TryGetValue(key, out value) && productId.Equals(value as string);
        }
    }
}
