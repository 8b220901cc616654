/*
 * A scene MonoBehaviour that opens the Atom free-charge offer view once the player holds the
 * FREE_CHARGE permission. The Atom SDK is initialized lazily on the first successful permission
 * check and then started with the player's id. Its events come back by name to
 * OnCallbackFreeCharge on the object named by GAME_OBJECT_NAME, and a video-charge event opens the
 * free-coin video popup.
 */
using System;
using SlotUtil;
using NE.Slot;
using UnityEngine;
using PELDERIX = GlobalSlot.PELDERIX;

public class FreeChargeManager : MonoBehaviour
{
    private const string ADC_CODE = "YOUR_ATOM_ADC_CODE";
    private const string HASH_CODE = "YOUR_ATOM_HASH_CODE";

    private const string GAME_OBJECT_NAME = "AtomObject";
    private const string CALLBACK_METHOD_NAME = "OnCallbackFreeCharge";

    private const string VIDEO_CHARGE_EVENT_NAME = "VideoCharge";

    // Atom View의 Close 이벤트
    private const string CLOSE_EVENT_NAME = "AtomClose";

    // 본인인증 Y 의무 전송
    private const string CERTIFY_DONE = "Y";

    private const string LANDING_TYPE = "";

    private static FreeChargeManager _instance;

    public bool isWindowMode = false;
    public bool isTestMode = false;

    private int marketCode;
    private bool isInitialized;

    /// <summary>
    /// Finds the component in the scene on first access and caches it. This returns null if no such
    /// object exists.
    /// </summary>
    public static FreeChargeManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<FreeChargeManager>();
            }

            return _instance;
        }
    }

    /// <summary>
    /// marketCode is only assigned for the DrametorSlotsKr app type: 1 for the One market,
    /// otherwise 0. Other app types keep the int default of 0.
    /// </summary>
    void Start()
    {
        if (Configuration.AppType == Configuration.AppTypes.DrametorSlotsKr)
        {
            marketCode = 0;
            if (Configuration.Market == Configuration.MarketTypes.One)
            {
                marketCode = 1;
            }
        }
    }

    public void OpenFreeChargeView()
    {
        NE.Slot.PermissionManager.CheckPermission(
            NE.Slot.PermissionManager.Services.FREE_CHARGE,
             OnCheckPermission);
    }

    /// <summary>
    /// Any result other than NO_ERROR does nothing, so the view silently stays closed.
    /// </summary>
    private void OnCheckPermission(int resultCode)
    {
        if (resultCode == PELDERIX.NO_ERROR)
        {
            // Guards initAtom so it runs once per manager instance, while startCPI runs on every
            // open.
            if (isInitialized == false)
            {
                AtomObject.Instance.initAtom(Configuration.PRODUCT_NAME, ADC_CODE, HASH_CODE, marketCode, isWindowMode);
                isInitialized = true;
            }

            AtomObject.Instance.startCPI(GlobalData.player.userId.ToString(), -1, -1, CERTIFY_DONE, Configuration.GAME_NO.ToString(), string.Empty, isTestMode, GAME_OBJECT_NAME, CALLBACK_METHOD_NAME);
        }
    }

    /// <summary>
    /// Only the VideoCharge event triggers an action; every other event name is only logged.
    /// </summary>
    public void OnCallbackFreeCharge(string eventName)
    {
        Log.Debug(string.Format("Free charge event callback. event:{0}", eventName));

        if (eventName.Equals(VIDEO_CHARGE_EVENT_NAME))
        {
            PopupManager.Instance.OpenPopup(PopupType.FreeCoinVideoPopup);
        }
    }
}
