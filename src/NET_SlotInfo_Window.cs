/// <summary>
/// Serializable settings holder for one slot window, grouping colors, per-device layouts, several
/// spin timing sets, and backing and alias lists; each nested object and list starts as a new
/// instance, so none is null after default construction.
/// </summary>
[System.Serializable]
public class NET_SlotInfo_Window
{
	public string layoutType;
	public NET_Color paylineHighlightColor;
    public NET_Color paylineDimmedColor;
	/// <summary>
	/// Standard and tablet layouts are separate instances, so editing one leaves the other
	/// unchanged.
	/// </summary>
	public NET_SlotInfo_Layout standard = new NET_SlotInfo_Layout();
	public NET_SlotInfo_Layout tablet = new NET_SlotInfo_Layout();
	public NET_SlotInfo_SpinTiming spinTimingNormal = new NET_SlotInfo_SpinTiming();
	public NET_SlotInfo_SpinTiming spinTimingFreespin = new NET_SlotInfo_SpinTiming();
	public NET_SlotInfo_SpinTiming spinTimingAccelerated = new NET_SlotInfo_SpinTiming();
	public NET_SlotInfo_SpinTiming spinTimingQuickstop = new NET_SlotInfo_SpinTiming();
	public NET_SlotInfo_SpinTiming spinTiming = new NET_SlotInfo_SpinTiming();
	/// <summary>
	/// Reel backings are plain strings.
	/// </summary>
	public System.Collections.Generic.List<string> reelBackings = new System.Collections.Generic.List<string>();
	public System.Collections.Generic.List<NET_SlotInfo_Dictionary_String> symbolBackings = new System.Collections.Generic.List<NET_SlotInfo_Dictionary_String>();
	public System.Collections.Generic.List<NET_SlotInfo_Dictionary_String> aliases = new System.Collections.Generic.List<NET_SlotInfo_Dictionary_String>();
}
