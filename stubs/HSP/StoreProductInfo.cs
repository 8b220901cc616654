// Stand-in for the HSP platform SDK (plain, in memory): billing part, a product's details as the App Store gives them.
public class StoreProductInfo
{
    public string mProductIdentifier;
    public string mlocalizedTitle;
    public string mPrice;
    // The currency symbol, e.g. "$".
    public string mCurrencyCode;
    public string mCurrencyIsoCode;
}
