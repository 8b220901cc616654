/// <summary>
/// Where the player opened the purchase from; sent lowercased with the delivery request.
/// </summary>
public enum PurchaseEntryPath
{
    None,
    Shop
}
