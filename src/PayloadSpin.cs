/// <summary>
/// Keys for spin payload fields. BET_LEVEL uses the short key bl, and BONUS_TYPE uses type.
/// </summary>
public static class PayloadSpin
{
	public const string PLAYER_ACTION = "playerAction";
	public const string BET_LEVEL = "bl";
	public const string CHEAT = "cheat";
	public const string SYMBOL = "symbol";
	public const string AMOUNT = "amount";
	public const string BONUS = "bonus";
	public const string BONUS_TYPE = "type";
}
