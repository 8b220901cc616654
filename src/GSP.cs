/// <summary>
/// Result codes of the purchase wrapper, equal to the ErrorCode of the same meaning.
/// </summary>
public static class GSP
{
    public const int TIMEOUT_ERROR = ErrorCode.TIMEOUT;
    public const int PAYMENT_LIB_ERROR = ErrorCode.PAY_FAIL;
}
