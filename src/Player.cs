/// <summary>
/// The one local player and its state.
/// </summary>
public class Player
{
    private static Player _instance;

    private readonly PlayerState _state = new PlayerState();

    public static Player Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Player();
            }
            return _instance;
        }
    }

    public PlayerState State
    {
        get { return _state; }
    }
}
