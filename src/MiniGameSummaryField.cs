/// <summary>
/// Mini game summary: the total won only.
/// </summary>
public class MiniGameSummaryField : BonusSummaryField
{
}
