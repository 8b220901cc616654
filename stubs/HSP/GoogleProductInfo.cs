// Stand-in for the HSP platform SDK (plain, in memory): billing part, a product's details as Google Play gives them.
public class GoogleProductInfo
{
    public string mProductId;
    public string mTitle;
    // Formatted with the currency symbol, e.g. "$1.99".
    public string mPrice;
    // The price in millionths of the currency unit, e.g. "1990000".
    public string mPriceAmountMicro;
    public string mCurrencyCode;
}
