/// <summary>
/// Scaling rules. ScaleUpOrDown is 0, so the default allows both directions.
/// </summary>
public enum ScaleCondition
{
	ScaleUpOrDown,
	ScaleDownOnly,
	ScaleUpOnly
}
