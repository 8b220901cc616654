/*
 * Adds steps to the base login. Google login waits for a permission check first. After a
 * successful game-server login, terms agreement and identity certification must also pass before
 * the result is reported. The overridden OnLogin inserts these steps, and final results go through
 * base.OnLogin so the override is not entered again.
 */
using Facebook.Unity;

using NE.Slot;
using PELDERIX = GlobalSlot.PELDERIX;

public class KRSlotAuth : SlotAuthBase
{
    public KRSlotAuth() { }

    public override void Login(PELDERIX.AuthTypes type, PELDERIX.OnCompleted callback)
    {
        if (type == PELDERIX.AuthTypes.Google)
        {
            // A denied permission goes straight to OnLogin with the permission code, and OnLogin
            // forwards any non-zero code to base.OnLogin.
            PermissionManager.CheckPermission(PermissionManager.Services.GOOGLE_AUTH, (resultCode) =>
            {
                if (resultCode == PELDERIX.NO_ERROR)
                {
                    base.Login(type, callback);
                }
                else
                {
                    OnLogin(resultCode, callback);
                }
                
            });
        }
        else
        {
            base.Login(type, callback);
        }
    }

    public override void Logout()
    {
        base.Logout();
    }

    public override void Certify(PELDERIX.OnCompleted callback)
    {
        HSPUtilWrapper.ConfirmCertified((resultCode) =>
        {
            if (resultCode == PELDERIX.REQUEST_CERTIFY_ERROR)
            {
                ShowCertifyNoticePopup(callback);
            }
            else
            {
                if (resultCode == PELDERIX.NO_ERROR)
                {
                    IsCertified = true;
                }

                // Calls base.OnLogin rather than OnLogin, because the override would run terms and
                // certification again.
                base.OnLogin(resultCode, callback);
            }
        });
    }

    protected override void OnLogin(int resultCode, PELDERIX.OnCompleted callback)
    {
        if (resultCode != PELDERIX.NO_ERROR)
        {
            base.OnLogin(resultCode, callback);
            return;
        }

        // Reached only after a successful login; the ad-push cache is refreshed in the background
        // before certification starts.
        HSPUtilWrapper.ConfirmTermsAgreement((result) =>
        {
            SlotUtil.Log.Debug(string.Format("Confirm terms agreement. result:{0}", result));

            if (result == PELDERIX.NO_ERROR)
            {
                HSPUtilWrapper.UpdateAdPushReceptionSetting();
                Certify(callback);
            }
            else
            {
                SlotAuthManager.Instance.LastLoggedInType = PELDERIX.AuthTypes.Unknown;
                base.OnLogin(result, callback);
            }
        });
    }

    private void ShowCertifyNoticePopup(PELDERIX.OnCompleted callback)
    {
        // Any button opens the certification web view, since btnIndex is not checked.
        MonoSingleton<PopupManager>.Instance.OpenSystemPopup(SystemPopupTypes.Certify, (btnIndex) =>
        {
            HSPUtilWrapper.CertifyWithWebView((resultCode) =>
            {
                if (resultCode == PELDERIX.NO_ERROR)
                {
                    IsCertified = true;
                }

                base.OnLogin(resultCode, callback);
            });
        });
    }
}
