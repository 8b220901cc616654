/// <summary>
/// Represents the namespace for the lobby of a specific generic type.
/// </summary>
public class LobbyNamespace : SocketNamespace
{
	/// <summary>
	/// With the default argument the namespace is "slots/lobby/standard".
	/// </summary>
	public LobbyNamespace( string lobbyType="standard" ) : base(string.Format("{0}/{1}/{2}", "slots", "lobby", lobbyType)) { }
}
