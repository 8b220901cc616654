/// <summary>
/// Log message heads for platform failures.
/// </summary>
public static class GSPErrorMessage
{
    /// <summary>
    /// These are compile-time constants, so their text is copied into each calling assembly, and a
    /// change needs the callers rebuilt.
    /// </summary>
    public const string FAILED_TO_LOGIN = "Failed to login";
    public const string FAILED_TO_LOGIN_HSP = "Failed to login to the platform";
    public const string FAILED_TO_LINK_ACCOUNT = "Failed to link the account";
    public const string FAILED_TO_LINK_ACCOUNT_WITH_HSP = "Failed to link the account on the platform";
    public const string FAILED_GET_PRODUCTS_FOR_PURCHASE = "Failed to get the products for purchase";
    public const string FAILED_GET_STORE_PRODUCTS = "Failed to get the store products";
}
