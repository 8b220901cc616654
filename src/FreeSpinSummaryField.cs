/// <summary>
/// Free spin summary: the spins played (label "SpinCount") besides the total won.
/// </summary>
public class FreeSpinSummaryField : BonusSummaryField
{
    private const string SPIN_COUNT_LABEL = "SpinCount";

    public override void PopulateFields(SummaryObject summary)
    {
        base.PopulateFields(summary);
        FindLabel(SPIN_COUNT_LABEL).text = summary.FreeSpinCount.ToString();
    }
}
