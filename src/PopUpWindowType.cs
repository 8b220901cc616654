/// <summary>
/// Popup window kinds. Each of the first twenty-three members is paired with a text name through
/// StringValue, and that text need not echo the member name; for example,
/// MultipleDevicesAlertWindow uses multipleDevices.
/// </summary>
public enum PopUpWindowType
{
	[StringValue("popUp")]
	PopUpWindow,
	[StringValue("bonus")]
	BonusWindow,
	[StringValue("comingSoon")]
	ComingSoonWindow,
	[StringValue("connection")]
	ConnectionWindow,
	[StringValue("help")]
	HelpWindow,
	[StringValue("seePays")]
	SeePaysWindow,
	[StringValue("summary")]
	SummaryWindow,
	[StringValue("debug")]
	DebugWindow,
	[StringValue("spinError")]
	SpinErrorWindow,
	[StringValue("existingFBUser")]
	ExistingFBUserWindow,
	[StringValue("applicationResume")]
	ApplicationResumeWindow,
	[StringValue("multipleDevices")]
	MultipleDevicesAlertWindow,
	/// <summary>
	/// The text saleWindow does not follow the member name FTUSWindow.
	/// </summary>
	[StringValue("saleWindow")]
	FTUSWindow,
	[StringValue("bonusRetriggerWindow")]
	BonusRetriggerWindow,
	[StringValue("featuredGameWindow")]
	FeaturedWindow,
	[StringValue("verificationWindow")]
	VerificationWindow,
	[StringValue("VIPCenterWindow")]
	VIPCenterWindow,
	[StringValue("dailybonusresultwindow")]
	DailyBonusResultWindow,
	[StringValue("initialBetWindow")]
	InitialBetWindow,
	[StringValue("ancillaryErrorWindow")]
	AncillaryErrorWindow,
	[StringValue("LinkConsumedWindow")]
	LinkConsumedWindow,
	[StringValue("LinkExpiredWindow")]
	LinkExpiredWindow,
	[StringValue("LinkOfferWindow")]
	LinkOfferWindow,
	/// <summary>
	/// These last two members carry no StringValue text. UnKnown has the value 23.
	/// </summary>
	UnKnown,
	TestWindow
}
