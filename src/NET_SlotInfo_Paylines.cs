using System;
using System.Collections.Generic;

/// <summary>
/// The machine's paylines, each one window row per reel.
/// </summary>
[Serializable]
public class NET_SlotInfo_Paylines
{
	public List<NET_SlotInfo_Payline> paylines = new List<NET_SlotInfo_Payline>();
}
