using UnityEngine;
using PELDERIX = GlobalSlot.PELDERIX;

/// <summary>
/// The intro scene's start: sets up the platform SDK and Facebook, logs in again the way the player last did, and
/// holds the login buttons' action. A login that succeeds goes on to the lobby.
/// </summary>
public class IntroScene : MonoBehaviour
{
    void Start()
    {
        HSPAuthWrapper.Init(Configuration.GAME_NO, Configuration.GAME_ID, Configuration.GAME_VERSION, Configuration.Zone, Configuration.Market,
            Configuration.Zone == Configuration.Zones.Real ? SlotUtil.Log.LogLevels.Low : SlotUtil.Log.LogLevels.High);

        // FBWrapper.Init calls back only on the first initialisation; later intros find Facebook ready.
        if (FBWrapper.IsInitialized)
        {
            FBWrapper.Init();
            LoginAgain();
        }
        else
        {
            FBWrapper.Init((resultCode) => LoginAgain());
        }
    }

    /// <summary>
    /// A login button's action.
    /// </summary>
    public void Login(PELDERIX.AuthTypes type)
    {
        SlotAuthManager.Instance.Login(type, OnLogin);
    }

    private void LoginAgain()
    {
        PELDERIX.AuthTypes type = SlotAuthManager.Instance.LastLoggedInType;
        if (type != PELDERIX.AuthTypes.Unknown)
        {
            Debug.Log("Logging in again as " + type);
            Login(type);
        }
    }

    private void OnLogin(int resultCode)
    {
        if (resultCode == PELDERIX.NO_ERROR)
        {
            Debug.Log(string.Format("Logged in: user {0}, coins {1}", GlobalData.player.userId, GlobalData.player.coin));
            MonoSingleton<SlotSceneManager>.Instance.LoadScene(PELDERIXSceneType.Lobby);
        }
    }
}
