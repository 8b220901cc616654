/// <summary>
/// The player's state as the scenes read it.
/// </summary>
public class PlayerState
{
    private readonly ActiveState _activeState = new ActiveState();

    public ActiveState ActiveState
    {
        get { return _activeState; }
    }
}
