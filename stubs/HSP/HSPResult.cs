// Stand-in for the HSP platform SDK (plain, in memory): the result every SDK callback carries.
public class HSPResult
{
    private readonly int _code;
    private readonly int _detailCode;
    private readonly string _message;

    public HSPResult(int code, string message = "", int detailCode = 0)
    {
        _code = code;
        _message = message;
        _detailCode = detailCode;
    }

    public int GetCode()
    {
        return _code;
    }

    public int GetDetailCode()
    {
        return _detailCode;
    }

    public string GetMessage()
    {
        return _message;
    }

    public bool IsSuccess()
    {
        return _code == 0;
    }
}
