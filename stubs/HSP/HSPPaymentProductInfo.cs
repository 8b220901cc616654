// Stand-in for the HSP platform SDK (plain, in memory): billing part, a product the platform sells.
public class HSPPaymentProductInfo
{
    private readonly string _productId;

    public HSPPaymentProductInfo(string productId)
    {
        _productId = productId;
    }

    public string GetProductID()
    {
        return _productId;
    }
}
