using System;
using System.Collections.Generic;

/// <summary>
/// One reel set of a machine: its index (0 is the default set) and one strip of symbol names per
/// reel.
/// </summary>
[Serializable]
public class NET_SlotInfo_ReelSet
{
	public int reelSetIndex;
	public List<NET_SlotInfo_ReelStrip> reelStrips = new List<NET_SlotInfo_ReelStrip>();
}
