/// <summary>
/// Pick game states, from Idle (0) through FadeOut (5).
/// </summary>
public enum PickStates
{
	Idle,
	Choose,
	Reveal,
	Active,
	Interaction,
	FadeOut
}
