// Stand-in for the HSP platform SDK (plain, in memory): the address of an SDK screen (web view, CS center).
using System.Collections.Generic;

public class HSPUiUri
{
    public HSPUiUri(string action)
    {
        Action = action;
        Parameters = new Dictionary<string, string>();
    }

    public string Action { get; private set; }
    public Dictionary<string, string> Parameters { get; private set; }

    public void SetParameter(string key, string value)
    {
        Parameters[key] = value;
    }
}
