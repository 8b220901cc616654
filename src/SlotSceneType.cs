/// <summary>
/// Scene kinds. None is 0 and so is the default value.
/// </summary>
public enum SlotSceneType
{
	None,
	Lobby,
	Machine
}
