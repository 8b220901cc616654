/// <summary>
/// Managed camera kinds, each paired with a text name through StringValue. For several members the
/// text differs from the member name, as with GUICamera and Camera.
/// </summary>
public enum ManagedCameraType
{
	[StringValue("WindowsCamera")]
	Windows,
	[StringValue("SlidingWindowCamera")]
	SlidingWindow,
	[StringValue("Camera")]
	GUICamera,
	[StringValue("FXCam")]
	FXCam,
	[StringValue("SlotDashCam")]
	SlotDashCam,
	[StringValue("ScreenFaderCam")]
	ScreenFaderCam,
	[StringValue("TopNavCam")]
	TopNavCam,
	[StringValue("AvatarCamera")]
	AvatarCamera,
	[StringValue("PresentationCamera")]
	PresentationCamera,
	[StringValue("BonusCamera")]
	BonusCamera,
	[StringValue("Reels")]
	Reels,
	[StringValue("ReelBacking")]
	ReelBacking,
	[StringValue("Frame")]
	Frame
}
