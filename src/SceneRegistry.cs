/// <summary>
/// Scene names as constants. Dev is the lowercase dev, unlike the capitalized others.
/// </summary>
public static class SceneRegistry
{
	public const string Preload = "Preload";
	public const string Intro = "Intro";
	public const string Loading = "Loading";
	public const string Lobby = "Lobby";
	public const string Game = "Game";
	public const string Dev = "dev";
}
