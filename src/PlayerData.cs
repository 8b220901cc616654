/// <summary>
/// The signed-in player as the client keeps it.
/// </summary>
public class PlayerData
{
    public long userId;
    public long sno;
    public int loginType;
    public string idpUserId;
    public string country;
    public bool isNewUser;
    public string userName;
    public string profileImageUrl;
    public long coin;
    public int currentBetIndex;
    public long currentBetCoin;
    public int goldenWheelMultiple;
}
