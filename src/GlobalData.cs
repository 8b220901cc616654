using System.Collections.Generic;
using PELDERIX = GlobalSlot.PELDERIX;

/// <summary>
/// The game's state shared across scenes: the player, the current scene, the play mode and the one-time flags.
/// </summary>
public static class GlobalData
{
    public static PlayerData player = new PlayerData();
    public static PELDERIXSceneType currentScene = PELDERIXSceneType.Intro;

    public static PELDERIX.PlayModes PlayMode { get; set; }
    public static bool IsFirstLobbyData { get; set; } = true;
    public static bool IsFirstLinkedAccount { get; set; }
    public static bool DidNotifyMaintenanceSchedule { get; set; }
    public static NET_COMMON_ContentsState ContentsState { get; set; }

    /// <summary>
    /// The lobby's machines, the one being played (null in the lobby), the golden wheel's products, and where the
    /// player opened the purchase from.
    /// </summary>
    public static List<NET_LobbyInfo_Machine> machines = new List<NET_LobbyInfo_Machine>();
    public static NET_LobbyInfo_Machine Machine;
    public static GoldenWheelData goldenWheelData = new GoldenWheelData();
    public static PurchaseEntryPath PurchaseEntryPath { get; set; }

    /// <summary>
    /// The coins a gift sent to a Facebook friend carries.
    /// </summary>
    public static long GiftCoins = 1000;

    /// <summary>
    /// Where a profile image is PUT; {0} is the user id. Built on the server address, so it is a setting.
    /// </summary>
    public static string PROFILE_UPLOAD_URL
    {
        get { return Configuration.ServerAddress + "profile/{0}"; }
    }

    /// <summary>
    /// Takes the lobby's machines from the login reply (the first lobby data).
    /// </summary>
    public static void UpdateLobby(NET_Login_S2C login)
    {
        machines = login.machines;
    }

    public static void SetPlayerData(NET_COMMON_PlayerData data)
    {
        player.userId = data.userId;
        player.userName = data.userName;
        player.profileImageUrl = data.profileImageUrl;
        player.coin = data.coin;
    }
}
