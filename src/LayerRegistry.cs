/// <summary>
/// Layer names kept as string constants. Because they are const, their values are copied into the
/// code that uses them when that code is compiled.
/// </summary>
public static class LayerRegistry
{
	public const string GUI_LAYER = "GUI";
	public const string TOPNAV_LAYER = "TopNav";
	public const string SLOTDASH_LAYER = "SlotDash";
	public const string WINDOWS_LAYER = "Windows";
	public const string BONUS_WINDOWS = "BonusWindows";
	public const string FX_LAYER = "FX";
	public const string FRAME = "Frame";
	/// <summary>
	/// Same text as the Reels camera StringValue in ManagedCameraType.
	/// </summary>
	public const string REELS = "Reels";
	public const string SYMBOL_ANIM = "SymbolAnim";
	public const string BACKGROUND = "Background";
	public const string REEL_FX = "ReelFX";
	public const string MINI_GAME = "MiniGame";
	public const string PRESENTATION_LAYER = "PresentationLayer";
	public const string REEL_BACKING = "ReelBacking";
}
