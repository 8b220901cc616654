/// <summary>
/// What a sale price is paid in: the game's coins, or real money through the store (salePrice.productId).
/// </summary>
public enum CurrencyTypes
{
    GameCash,
    StoreCash
}
