// Stand-in for the HSP platform SDK (plain, in memory): billing part. The catalog is what the host sets; a purchase
// answers unpaid (the store's billing error) unless a test's own call paid for the next one; a paid purchase is
// reported to the game server as the platform's payment notice. Answers come on a later frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using UnityEngine;

public class HSPPayment
{
    public interface HSPPurchaseCB
    {
        void OnPurchase(HSPResult result);
    }

    public interface HSPProductInfosCB
    {
        void onProductInfos(List<HSPPaymentProductInfo> productInfos, HSPResult result);
    }

    public interface HSPStoreProductInfoCB
    {
        void onProductInfos(List<StoreProductInfo> storeProductInfos);
    }

    public interface HSPGoogleProductInfoCB
    {
        void onProductInfos(List<GoogleProductInfo> storeProductInfos);
    }

    private const int PAYMENT_LIB_ERR = 528387;
    // Google Play's BILLING_UNAVAILABLE: nothing was charged.
    private const int STORE_BILLING_UNAVAILABLE = 3;

    private static readonly HttpClient _http = new HttpClient();
    private static readonly Queue<HSPResult> _nextResults = new Queue<HSPResult>();

    // Host/test: the platform's product ids and the store's details of them.
    public static readonly List<string> ProductIds = new List<string>();
    public static readonly List<GoogleProductInfo> StoreProducts = new List<GoogleProductInfo>();

    // Host: adds a product to the platform and to the store, e.g. ("coins.1", "1M Coins", "$1.99", "USD").
    public static void AddProduct(string productId, string title, string price, string currencyCode)
    {
        decimal amount = decimal.Parse(Regex.Replace(price, @"[^\d.]", string.Empty), CultureInfo.InvariantCulture);
        ProductIds.Add(productId);
        StoreProducts.Add(new GoogleProductInfo
        {
            mProductId = productId,
            mTitle = title,
            mPrice = price,
            mPriceAmountMicro = ((long)(amount * 1000000)).ToString(),
            mCurrencyCode = currencyCode
        });
    }

    // Test only: the next purchase is paid.
    public static void PayNextPurchase()
    {
        _nextResults.Enqueue(new HSPResult(0));
    }

    // Test only: the next purchase fails with this SDK code.
    public static void FailNextPurchase(int code, int detailCode = 0)
    {
        _nextResults.Enqueue(new HSPResult(code == 0 ? PAYMENT_LIB_ERR : code, "purchase failed", detailCode));
    }

    public static void Reset()
    {
        ProductIds.Clear();
        StoreProducts.Clear();
        _nextResults.Clear();
    }

    public static void LoadProductInfos(HSPProductInfosCB callback)
    {
        List<HSPPaymentProductInfo> infos = ProductIds.ConvertAll(id => new HSPPaymentProductInfo(id));
        Host.Post(() => callback.onProductInfos(infos, new HSPResult(0)));
    }

    public static void LoadGoogleIabProductInfos(List<string> productIds, HSPGoogleProductInfoCB callback)
    {
        List<GoogleProductInfo> infos = StoreProducts.FindAll(p => productIds.Contains(p.mProductId));
        Host.Post(() => callback.onProductInfos(infos));
    }

    public static void Purchase(string productId, HSPPurchaseCB callback)
    {
        HSPResult result = _nextResults.Count > 0 ? _nextResults.Dequeue()
            : new HSPResult(PAYMENT_LIB_ERR, "billing unavailable", STORE_BILLING_UNAVAILABLE);
        long memberNo = HSPCore.MemberNo;
        Debug.Log(string.Format("[HSP] purchase of {0} by member {1}: {2}", productId, memberNo,
            result.IsSuccess() ? "paid" : string.Format("not paid ({0}, store code {1})", result.GetCode(), result.GetDetailCode())));
        if (!result.IsSuccess())
        {
            Host.Post(() => callback.OnPurchase(result));
            return;
        }

        Task.Run(() =>
        {
            NotifyPayment(memberNo, productId);
            Host.Post(() => callback.OnPurchase(result));
        });
    }

    // The platform's payment notice to the game server: the product is to be delivered to the member.
    private static void NotifyPayment(long memberNo, string productId)
    {
        string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? string.Empty;
        string body = string.Format("{{\"memberNo\":{0},\"productId\":\"{1}\"}}", memberNo, productId);
        try
        {
            _http.PostAsync(server.TrimEnd('/') + "/platform/paymentNotice", new StringContent(body, Encoding.UTF8, "application/json"))
                .Result.EnsureSuccessStatusCode();
        }
        catch (Exception e)
        {
            Debug.LogError("[HSP] payment notice failed: " + e.Message);
        }
    }
}
