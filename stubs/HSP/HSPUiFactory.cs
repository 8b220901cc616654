// Stand-in for the HSP platform SDK (plain, in memory): makes the address of an SDK screen.
public class HSPUiFactory
{
    public static HSPUiUri GetUiUri(string action)
    {
        return new HSPUiUri(action);
    }
}
