/// <summary>
/// Holds one store product for display: its ID, title, numeric price, display price string,
/// currency code and symbol; the second constructor copies every field from another instance.
/// </summary>
public class StoreProductDetails
{
    public StoreProductDetails() { }

    public StoreProductDetails(StoreProductDetails details)
    {
        ProductId = details.ProductId;
        Title = details.Title;
        Price = details.Price;
        PriceWithSymbol = details.PriceWithSymbol;
        CurrencyCode = details.CurrencyCode;
        CurrencySymbol = details.CurrencySymbol;
    }

    public string ProductId { get; set; }
    public string Title { get; set; }
    public float Price { get; set; }
    public string PriceWithSymbol { get; set; }
    public string CurrencyCode { get; set; }
    public string CurrencySymbol { get; set; }
}
