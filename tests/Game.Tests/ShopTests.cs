/*
 * Drives the purchase manager against an in-process game server and a scripted payment store. The
 * constructor resets the static hosts, starts the server, points configuration at it and stocks
 * the store with seven products. Each test then signs in or loads store products, makes purchases
 * through Buy, and checks result codes, popups, the server's delivery count and player state.
 * Because GlobalData, Configuration and the Shop singleton are static and shared across tests, the
 * Reset calls must run before the server starts and before products are added. Host.RunUntil pumps
 * frames until a condition holds, and every test asserts its result, so a condition that never
 * holds fails the test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;
using PELDERIX = GlobalSlot.PELDERIX;

public class ShopTests : IDisposable
{
    private readonly GameServerHost _server;
    /// <summary>
    /// Collects every Unity log message as "type condition", so tests can search it for the text
    /// the purchase code logs on failure.
    /// </summary>
    private readonly List<string> _log = new List<string>();

    public ShopTests()
    {
        // Clears state left by an earlier test before anything else reads it; this must come
        // before the products are added below.
        Host.Reset();
        HSPCore.Reset();
        HSPPayment.Reset();
        _server = GameServerHost.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", _server.Url);
        Configuration.ServerAddress = _server.Url;
        Configuration.AppType = Configuration.AppTypes.DrametorSlotsGlobal;
        GlobalData.PlayMode = PELDERIX.PlayModes.Online;
        GlobalData.currentScene = PELDERIXSceneType.Lobby;
        // Subscribed for the test's lifetime; entries put the log type before the message, and
        // tests match them with Contains.
        Application.logMessageReceived += (condition, stackTrace, type) => _log.Add(type + " " + condition);
        // Titles carry the coin amounts the server grants. For example, coins.3 "8.4M Coins" shows
        // up as +8,400,000 in PaidPurchaseIsDeliveredAndRewarded, and coins.4 as TotalCoin
        // 19500000.
        HSPPayment.AddProduct("coins.1", "1M Coins", "$1.99", "USD");
        HSPPayment.AddProduct("coins.2", "3.3M Coins", "$4.99", "USD");
        HSPPayment.AddProduct("coins.3", "8.4M Coins", "$9.99", "USD");
        HSPPayment.AddProduct("coins.4", "19.5M Coins", "$19.99", "USD");
        HSPPayment.AddProduct("rescue.1", "Rescue", "$0.99", "USD");
        HSPPayment.AddProduct("rescue.2", "Big Rescue", "$2.99", "USD");
        HSPPayment.AddProduct("wheel.1", "Golden Wheel x3", "$2.99", "USD");
    }

    public void Dispose()
    {
        Configuration.ServerAddress = null;
        _server.Stop();
    }

    /// <summary>
    /// Shortcut to the manager singleton; Shop.Shop below is that manager's own Shop member, not
    /// this property.
    /// </summary>
    private static PELDERIXPurchaseManager Shop
    {
        get { return PELDERIXPurchaseManager.Instance; }
    }

    // Signs in as a guest through the intro, which also loads the store's products.
    private void LogIn()
    {
        new GameObject("Intro").AddComponent<IntroScene>();
        // Runs one frame so the new intro component is live before login is requested.
        Host.RunFrame();
        // -1 marks "not called yet"; the wait below needs both NO_ERROR from login and the store
        // products to be retrieved.
        int code = -1;
        SlotAuthManager.Instance.Login(PELDERIX.AuthTypes.Guest, c => code = c);
        Assert.True(Host.RunUntil(() => code == PELDERIX.NO_ERROR && Shop.IsStoreProductRetrieved));
    }

    private void LoadStoreProducts()
    {
        Shop.LoadStoreProducts();
        Assert.True(Host.RunUntil(() => Shop.IsStoreProductRetrieved));
    }

    /// <summary>
    /// A nullable code tells "callback not yet run" apart from any real result, including zero. The
    /// wait ends on the first callback, whatever its code.
    /// </summary>
    private int Buy(string productId, PELDERIX.PurchaseTypes type)
    {
        int? code = null;
        Shop.Purchase(productId, type, c => code = c);
        Assert.True(Host.RunUntil(() => code.HasValue));
        return code.Value;
    }

    [Fact]
    public void SignInLoadsTheStoresProductsAndPrices()
    {
        LogIn();

        // Every product id stocked in the constructor must appear in the store table after
        // sign-in.
        Assert.Equal(HSPPayment.ProductIds.Count, Shop.StoreProducts.Count);
        StoreProductDetails product = Shop.GetStoreProduct("coins.2");
        Assert.Equal("3.3M Coins", product.Title);
        // Price is a float, so it is compared to four decimal places.
        Assert.Equal(4.99f, product.Price, 4);
        Assert.Equal("$4.99", product.PriceWithSymbol);
        Assert.Equal("USD", product.CurrencyCode);
        Assert.Equal("$", product.CurrencySymbol);
    }

    [Fact]
    public void ShopListsComeFromTheServerWithStorePricesInTheirOrder()
    {
        LogIn();
        int calls = 0;
        // Both lists are requested before waiting, and each callback counts once. Waiting for two
        // calls proves that both finished.
        Shop.LoadProducts(PELDERIX.PurchaseTypes.Shop, c => calls++);
        Shop.LoadProducts(PELDERIX.PurchaseTypes.CoinExtinction, c => calls++);
        Assert.True(Host.RunUntil(() => calls == 2));

        // The order is the server's, highest first, while prices and coin totals come from the
        // store table.
        Assert.Equal(new[] { "coins.4", "coins.3", "coins.2", "coins.1" }, Shop.Shop.ShopProducts.Select(p => p.ProductId));
        Assert.Equal("$19.99", Shop.Shop.ShopProducts[0].PriceWithSymbol);
        Assert.Equal(19500000, Shop.Shop.ShopProducts[0].TotalCoin);
        Assert.Equal(ShopDetails.ShopTypes.Basic, Shop.Shop.Type);
        Assert.Equal(2, Shop.Shop.BadgeImgUrls.Count);
        Assert.Equal(new[] { "rescue.1", "rescue.2" }, Shop.CoinExtinctionProducts.Select(p => p.ProductId));
        Assert.Equal(50, Shop.CoinExtinctionProducts[0].BonusPercent);
    }

    [Fact]
    public void UnpaidPurchaseShowsTheErrorAndReleasesTheGate()
    {
        LogIn();

        // Without PayNextPurchase the scripted store fails the purchase, so the error code returns
        // and the error popup opens.
        Assert.Equal(PELDERIX.PAYMENT_LIB_ERROR, Buy("coins.1", PELDERIX.PurchaseTypes.Shop));
        Assert.NotNull(GameObject.Find(SystemPopupTypes.PurchaseError.ToString()));
        // A failed payment must never reach the server's delivery endpoint.
        Assert.Equal(0, _server.DeliveryCount);
        // A second purchase gets the same code back instead of being dropped as in flight, which
        // shows the failure released the purchase gate.
        Assert.Equal(PELDERIX.PAYMENT_LIB_ERROR, Buy("coins.1", PELDERIX.PurchaseTypes.Shop));
    }

    [Fact]
    public void PaidPurchaseIsDeliveredAndRewarded()
    {
        LogIn();
        long coins = GlobalData.player.coin;

        // Arms the store to pay only the next purchase; later purchases fail again unless
        // re-armed.
        HSPPayment.PayNextPurchase();
        Assert.Equal(PELDERIX.NO_ERROR, Buy("coins.3", PELDERIX.PurchaseTypes.Shop));

        Assert.Equal(1, _server.DeliveryCount);
        // The grant matches the product title: 8.4M gives +8,400,000 coins.
        Assert.Equal(coins + 8400000, GlobalData.player.coin);
        // The client's coin count must match the server's stored record for this user after
        // delivery.
        Assert.Equal(GlobalData.player.coin, Convert.ToInt64(_server.Players[GlobalData.player.userId]["coin"]));
        Assert.NotNull(GameObject.Find(PopupType.PurchaseRewardPopup.ToString()));
        Assert.Null(GameObject.Find(SystemPopupTypes.PurchaseError.ToString()));
    }

    [Fact]
    public void ProductMissingFromTheStoreTableIsStillRefusedOrDelivered()
    {
        // Removed before sign-in, so the store table never holds coins.2, yet the payment path can
        // still refuse or complete it.
        HSPPayment.StoreProducts.RemoveAll(p => p.mProductId == "coins.2");
        LogIn();
        Assert.Null(Shop.GetStoreProduct("coins.2"));

        Assert.Equal(PELDERIX.PAYMENT_LIB_ERROR, Buy("coins.2", PELDERIX.PurchaseTypes.Shop));
        // The failure log has the form "Failed to purchase item(code) - productId".
        Assert.Contains(_log, l => l.Contains("Failed to purchase item(" + PELDERIX.PAYMENT_LIB_ERROR + ") - coins.2"));

        HSPPayment.PayNextPurchase();
        Assert.Equal(PELDERIX.NO_ERROR, Buy("coins.2", PELDERIX.PurchaseTypes.Shop));
        Assert.Equal(1, _server.DeliveryCount);
    }

    [Fact]
    public void PurchaseWrapperMapsTheStoresCodes()
    {
        // Maps each store code to the game code the wrapper must report. Both cancel codes become
        // the same game code, and an unknown code such as 12345 passes through unchanged.
        var cases = new Dictionary<int, int>
        {
            { PlatformCommon.Code.HSP_TIMEOUT, PELDERIX.TIMEOUT_ERROR },
            { PlatformCommon.Code.HSP_PURCHASE_USER_CANCELLED, PELDERIX.PURCHASE_USER_CANCELLED_ERROR },
            { PlatformCommon.Code.HSP_USER_CANCELLED, PELDERIX.PURCHASE_USER_CANCELLED_ERROR },
            { PlatformCommon.Code.HSP_PAYMENT_LIB_ERR, PELDERIX.PAYMENT_LIB_ERROR },
            { 12345, 12345 },
        };
        foreach (KeyValuePair<int, int> pair in cases)
        {
            // The second argument is the detail code the wrapper logs for a payment library error,
            // checked at the end as "occurred(7)".
            HSPPayment.FailNextPurchase(pair.Key, 7);
            int? code = null;
            HSPPurchaseWrapper.Purchase("coins.1", c => code = c);
            Assert.True(Host.RunUntil(() => code.HasValue));
            Assert.Equal(pair.Value, code.Value);
        }
        Assert.Contains(_log, l => l.Contains("Payment library error occurred(7)"));
    }

    [Fact]
    public void UserCancelIsQuietAndStillCalledBack()
    {
        // Loads store products without signing in; a cancelled purchase needs nothing more.
        LoadStoreProducts();

        HSPPayment.FailNextPurchase(PlatformCommon.Code.HSP_PURCHASE_USER_CANCELLED);
        Assert.Equal(PELDERIX.PURCHASE_USER_CANCELLED_ERROR, Buy("coins.1", PELDERIX.PurchaseTypes.Shop));
        // A user cancel still reaches the callback, but it never opens the purchase error popup.
        Assert.Null(GameObject.Find(SystemPopupTypes.PurchaseError.ToString()));
    }

    [Fact]
    public void StoreListsKeepTheFirstOfADuplicateAndLeaveOutWhatTheStoreLacks()
    {
        // Adds a second coins.1 with another title. The store table keeps the first one and logs
        // the duplicate.
        HSPPayment.AddProduct("coins.1", "Other", "$9.99", "USD");
        HSPPayment.StoreProducts.RemoveAll(p => p.mProductId == "coins.2");
        LoadStoreProducts();
        Assert.Equal("1M Coins", Shop.GetStoreProduct("coins.1").Title);
        Assert.Contains(_log, l => l.Contains("Product Id Duplicated(coins.1)"));

        int code = -1;
        Shop.LoadProducts(PELDERIX.PurchaseTypes.Shop, c => code = c);
        // Zero is the success code here; the shop list keeps only products the store table has, so
        // coins.2 drops out.
        Assert.True(Host.RunUntil(() => code == 0));
        Assert.Equal(new[] { "coins.4", "coins.3", "coins.1" }, Shop.Shop.ShopProducts.Select(p => p.ProductId));
    }

    [Fact]
    public void GoldenWheelCoinProductsNeedNoStorePrice()
    {
        LoadStoreProducts();
        // purchaseType 0 is bought through the store and 1 with coins. wheel.9 is missing from the
        // store, so it is left out; the coin product needs no store price.
        GlobalData.goldenWheelData = new GoldenWheelData();
        GlobalData.goldenWheelData.shopData.Add(new NET_COMMON_WheelPurchase { purchaseType = 0, productId = "wheel.1", multiple = 3 });
        GlobalData.goldenWheelData.shopData.Add(new NET_COMMON_WheelPurchase { purchaseType = 0, productId = "wheel.9", multiple = 1 });
        GlobalData.goldenWheelData.shopData.Add(new NET_COMMON_WheelPurchase { purchaseType = 1, productId = "wheel.coin", multiple = 2, coinPrice = 100000 });

        int code = -1;
        // This load completes within the call, so the code is checked without running any frames.
        Shop.LoadProducts(PELDERIX.PurchaseTypes.GoldenWheel, c => code = c);

        Assert.Equal(0, code);
        // The coin product is listed before the store product, whatever the order in shopData.
        Assert.Equal(new[] { "wheel.coin", "wheel.1" }, Shop.GoldenWheelProducts.Select(p => p.ProductId));
        Assert.Equal(GoldenWheelProduct.PurchaseTypes.Coin, Shop.GoldenWheelProducts[0].PurchaseType);
        Assert.Equal(100000, Shop.GoldenWheelProducts[0].CoinPrice);
        Assert.Null(Shop.GoldenWheelProducts[0].PriceWithSymbol);
        Assert.Equal("$2.99", Shop.GoldenWheelProducts[1].PriceWithSymbol);
    }

    [Fact]
    public void DeliveryWithNothingGrantedShowsError10201()
    {
        // The store sells this product but the server has nothing to grant for it. The payment
        // still succeeds, and the client shows "Error 10201" instead of a reward, leaving coins
        // unchanged.
        HSPPayment.AddProduct("mystery.1", "Unknown to the server", "$0.99", "USD");
        LogIn();
        long coins = GlobalData.player.coin;

        HSPPayment.PayNextPurchase();
        Assert.Equal(PELDERIX.NO_ERROR, Buy("mystery.1", PELDERIX.PurchaseTypes.Shop));

        Assert.Equal("Error 10201", GameObject.Find("SystemError").GetComponent<UILabel>().text);
        Assert.Null(GameObject.Find(PopupType.PurchaseRewardPopup.ToString()));
        Assert.Equal(coins, GlobalData.player.coin);
    }

    [Fact]
    public void WheelAndMachineUnlockRewardsChangeThePlayersState()
    {
        LogIn();
        HSPPayment.PayNextPurchase();
        // The wheel product's multiple of 3 becomes the player's golden wheel multiple.
        Assert.Equal(PELDERIX.NO_ERROR, Buy("wheel.1", PELDERIX.PurchaseTypes.GoldenWheel));
        Assert.Equal(3, GlobalData.player.goldenWheelMultiple);

        HSPPayment.AddProduct("unlock.zeus", "Zeus", "$4.99", "USD");
        // Reloads the store so the newly added unlock product has a store entry.
        LoadStoreProducts();
        GlobalData.machines = new List<NET_LobbyInfo_Machine>
        {
            new NET_LobbyInfo_Machine { machineId = "zeus", salePrice = new NET_COMMON_SalePrice { currencyType = (int)CurrencyTypes.StoreCash, productId = "unlock.zeus" } },
            new NET_LobbyInfo_Machine { machineId = "hades", salePrice = new NET_COMMON_SalePrice { currencyType = (int)CurrencyTypes.StoreCash, productId = "unlock.hades" } },
        };
        // Overrides the next delivery reply with status 200. The body unlocks only zeus and
        // carries the player's current server record as the user.
        _server.FailNext("purchasedItemDelivery", 200, "{\"resultCode\":0,\"unlockMachineIdList\":[\"zeus\"],\"user\":" +
            GameServerHost.Encode(_server.Players[GlobalData.player.userId]) + "}");
        HSPPayment.PayNextPurchase();
        Assert.Equal(PELDERIX.NO_ERROR, Buy("unlock.zeus", PELDERIX.PurchaseTypes.MachineUnlock));

        // The unlocked machine switches to game cash and loses its product id. hades, not in the
        // unlock list, keeps its store product.
        Assert.Equal((int)CurrencyTypes.GameCash, GlobalData.machines[0].salePrice.currencyType);
        Assert.Null(GlobalData.machines[0].salePrice.productId);
        Assert.Equal("unlock.hades", GlobalData.machines[1].salePrice.productId);
    }

    [Fact]
    public void PurchaseWhileAnotherIsInFlightIsDropped()
    {
        LoadStoreProducts();
        int calls = 0;
        Shop.Purchase("coins.1", PELDERIX.PurchaseTypes.Shop, c => calls++);
        // Issued while the first purchase is still in flight, so it is dropped: its callback never
        // runs and it never starts a store purchase.
        Shop.Purchase("coins.2", PELDERIX.PurchaseTypes.Shop, c => calls++);
        Assert.True(Host.RunUntil(() => calls > 0));
        // Extra frames give any late callback from the dropped purchase time to arrive before the
        // count is checked.
        Host.RunFrames(5);

        Assert.Equal(1, calls);
        // Exactly one store purchase was started, which the single "[HSP] purchase of" log line
        // shows.
        Assert.Single(_log, l => l.Contains("[HSP] purchase of"));
    }
}
