/// <summary>
/// Machine kinds with the StringValue texts video and stepper. Video is 0.
/// </summary>
public enum SlotMachineType
{
	[StringValue("video")]
	Video,
	[StringValue("stepper")]
	Stepper
}
