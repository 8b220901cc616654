/*
 * Adapts the HSP payment SDK to the game's callback types. Apart from LoadHSPProductDetails, each
 * public method starts an SDK request and hands it a new private callback object that wraps the
 * caller's delegate. When the SDK answers, that object converts the result into a purchase result
 * code, a list of product IDs or a list of StoreProductDetails. It then invokes the delegate once
 * per answer. Nothing is shared between requests.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

using SlotUtil;
using PELDERIX = GlobalSlot.PELDERIX;

public class HSPPurchaseWrapper
{
    /// <summary>
    /// Receives only product IDs; on a failed SDK request the list is empty rather than null.
    /// </summary>
    public delegate void OnHSPProductsLoaded(List<string> productIds);
    public delegate void OnStoreProductLoaded(List<StoreProductDetails> productDetails);

    /// <summary>
    /// The callback receives PELDERIX codes for success, timeout, cancellation and payment library
    /// errors, and the raw SDK code for anything else.
    /// </summary>
    public static void Purchase(string productId, PELDERIX.OnCompleted callback)
    {
        HSPPayment.Purchase(productId, new PurchaseCB(callback));
    }
    
    public static void LoadHSPProducts(OnHSPProductsLoaded callback)
    {
        HSPPayment.LoadProductInfos(new HSPProductsCB(callback));
    }

    public static void LoadHSPProductDetails(OnStoreProductLoaded callback)
    {
        // Only logs a warning and returns; the callback is not invoked.
        Log.Warning("Only support on WebGL");
    }

    public static void LoadStoreProducts(List<string> productIds, OnStoreProductLoaded callback)
    {
        // The answer arrives through one of the two store callback interfaces that StoreProductsCB
        // implements, and both produce StoreProductDetails.
        HSPPayment.LoadGoogleIabProductInfos(productIds, new StoreProductsCB(callback));
    }

    private class PurchaseCB : HSPPayment.HSPPurchaseCB
    {
        private PELDERIX.OnCompleted _callback;

        public PurchaseCB(PELDERIX.OnCompleted callback)
        {
            _callback = callback;
        }

        /// <summary>
        /// Success is checked first, then the code is matched against PlatformCommon.Code in order,
        /// so a code that matches no branch reaches the final pass-through.
        /// </summary>
        public void OnPurchase(HSPResult result)
        {
            if (result.IsSuccess())
            {
                _callback(PELDERIX.NO_ERROR);
            }
            else if (result.GetCode() == PlatformCommon.Code.HSP_TIMEOUT)
            {
                _callback(PELDERIX.TIMEOUT_ERROR);
            }
            else if (result.GetCode() == PlatformCommon.Code.HSP_PURCHASE_USER_CANCELLED || result.GetCode() == PlatformCommon.Code.HSP_USER_CANCELLED)
            {
                // Two distinct SDK cancel codes, the purchase-specific one and the general
                // user-cancel one, collapse into one PELDERIX code.
                _callback(PELDERIX.PURCHASE_USER_CANCELLED_ERROR);
            }
            else if (result.GetCode() == PlatformCommon.Code.HSP_PAYMENT_LIB_ERR)
            {
                // The detail code is logged only here, because PAYMENT_LIB_ERROR alone does not
                // carry it to the caller.
                Log.Error(string.Format("{0}({1})", "Payment library error occurred", result.GetDetailCode()));
                _callback(PELDERIX.PAYMENT_LIB_ERROR);
            }
            else
            {
                // Any other failure passes the SDK code through unchanged, so callers may get
                // codes outside the PELDERIX set.
                _callback(result.GetCode());
            }
        }
    }

    private class HSPProductsCB : HSPPayment.HSPProductInfosCB
    {
        private OnHSPProductsLoaded _callback;

        public HSPProductsCB(OnHSPProductsLoaded callback)
        {
            _callback = callback;
        }

        public void onProductInfos(List<HSPPaymentProductInfo> productInfos, HSPResult result)
        {
            // Built before the success check so that on failure the callback receives an empty
            // list, not null; callers can tell failure from zero products only through the log.
            List<string> productIds = new List<string>();

            if (result.IsSuccess())
            {
                foreach(HSPPaymentProductInfo productInfo in productInfos)
                {
                    productIds.Add(productInfo.GetProductID());
                }

                Log.Debug(string.Format("Total count of HSP products:{0}", productIds.Count));
            }
            else
            {
                Log.Error(string.Format("{0}({1})", GSPErrorMessage.FAILED_GET_PRODUCTS_FOR_PURCHASE, result.GetCode()));
            }

            _callback(productIds);
        }
    }

    /// <summary>
    /// Implements two SDK callback interfaces that share the method name onProductInfos, so each is
    /// implemented explicitly; which one runs depends on which interface the SDK invokes, and each
    /// converts its own product type.
    /// </summary>
    private class StoreProductsCB : HSPPayment.HSPStoreProductInfoCB, HSPPayment.HSPGoogleProductInfoCB
    {
        private OnStoreProductLoaded _callback;

        public StoreProductsCB(OnStoreProductLoaded callback)
        {
            _callback = callback;
        }

        void HSPPayment.HSPGoogleProductInfoCB.onProductInfos(List<GoogleProductInfo> storeProductInfos)
        {
            List<StoreProductDetails> productDetails = new List<StoreProductDetails>();

            foreach (GoogleProductInfo productInfo in storeProductInfos)
            {
                // Takes the first Unicode currency-symbol character from the display price, e.g.
                // "$1.99" gives "$"; if there is none, Match.Value is an empty string.
                string regex = Regex.Match(productInfo.mPrice, @"\p{Sc}").Value;
                float price = 0f;

                try
                {
                    // Micro units are scaled to whole units, e.g. 1990000 becomes about 1.99 after
                    // float rounding; an unparsable value is logged, Price stays 0 and the product
                    // is still listed.
                    price = System.Convert.ToSingle(productInfo.mPriceAmountMicro) * 0.000001f;
                }
                catch (System.Exception)
                {
                    Log.Error(string.Format("{0} value:{1}", "Invalid format",  productInfo.mPriceAmountMicro));
                }

                StoreProductDetails details = new StoreProductDetails
                {
                    ProductId = productInfo.mProductId,
                    Title = productInfo.mTitle,
                    Price = price,
                    PriceWithSymbol = productInfo.mPrice,
                    CurrencyCode = productInfo.mCurrencyCode,
                    CurrencySymbol = regex
                };

                productDetails.Add(details);
            }

            // An empty result is only logged; the callback still runs with the empty list.
            if (productDetails.Count > 0)
            {
                Log.Debug(string.Format("Total count of store products:{0}", productDetails.Count));
            }
            else
            {
                Log.Error(GSPErrorMessage.FAILED_GET_STORE_PRODUCTS);
            }

            _callback(productDetails);
        }

        void HSPPayment.HSPStoreProductInfoCB.onProductInfos(List<StoreProductInfo> storeProductInfos)
        {
            List<StoreProductDetails> productDetails = new List<StoreProductDetails>();

            foreach (StoreProductInfo productInfo in storeProductInfos)
            {
                // The SDK's mCurrencyCode serves as the symbol and is prefixed to the price, e.g.
                // "$" and "0.99" give "$0.99", while mCurrencyIsoCode fills CurrencyCode.
                StoreProductDetails details = new StoreProductDetails
                {
                    ProductId = productInfo.mProductIdentifier,
                    Title = productInfo.mlocalizedTitle,
                    Price = System.Convert.ToSingle(productInfo.mPrice),
                    PriceWithSymbol = string.Format("{0}{1}", productInfo.mCurrencyCode, productInfo.mPrice),
                    CurrencyCode = productInfo.mCurrencyIsoCode,
                    CurrencySymbol = productInfo.mCurrencyCode
                };

                productDetails.Add(details);
            }

            if (productDetails.Count > 0)
            {
                Log.Debug(string.Format("Total count of store products:{0}", productDetails.Count));
            }
            else
            {
                Log.Error(GSPErrorMessage.FAILED_GET_STORE_PRODUCTS);
            }

            _callback(productDetails);
        }
    }
}
