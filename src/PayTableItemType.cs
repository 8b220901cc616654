/// <summary>
/// Pay table item kinds. UNDEFINED is the last member (4), not the default value 0.
/// </summary>
public enum PayTableItemType
{
	IMAGE,
	TEXT,
	PAYOUT,
	PAYLINE,
	UNDEFINED
}
