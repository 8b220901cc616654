/// <summary>
/// What a finished bonus round gives the summary window: its title, the free spins played (none for
/// a mini game) and the total won.
/// </summary>
public class SummaryObject
{
    public SummaryObject(string summaryTitle, int freeSpinCount, long totalWin)
    {
        SummaryTitle = summaryTitle;
        FreeSpinCount = freeSpinCount;
        TotalWin = totalWin;
    }

    public string SummaryTitle { get; private set; }

    public int FreeSpinCount { get; private set; }

    public long TotalWin { get; private set; }
}
