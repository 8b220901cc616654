/// <summary>
/// Server response describing the rewards and unlocks that come with a new level.
/// </summary>
[System.Serializable]
public class NET_LevelUpInfo_S2C : ResponsePacket
{
    public int level;
    public long awardedCoin;
    public int maxBetIndex;
    public string unlockMachine;
}
