/*
 * Handles guest and Facebook sign-in, sign-out and account linking over SlotAuthBase: the Facebook
 * SDK login runs first, then its access token goes to the base class to finish the game login or
 * link.
 */
using UnityEngine;

using PELDERIX = GlobalSlot.PELDERIX;

namespace GlobalSlot.Authentication
{
	public class GlobalSlotAuth : SlotAuthBase
	{ 
		bool _isNewLinkedAccount = false;
		public GlobalSlotAuth()
		{
		}
			
		/// <summary>
		/// Guest goes straight to the base login; Facebook runs the SDK login first and continues
		/// in OnFBLogin.
		/// </summary>
		public override void Login(PELDERIX.AuthTypes type, PELDERIX.OnCompleted callback)
		{
			if (type == PELDERIX.AuthTypes.Guest)
				base.Login(type, callback);
			else if(type == PELDERIX.AuthTypes.Facebook)
			{
				Analytics.TraceStartTime(Analytics.TraceTypes.LOGIN_FB, string.Empty);
				FBWrapper.Login((int resultCode) => { OnFBLogin(resultCode, callback); });
			}
		}

		#region Public Interface
		public override void Logout()
		{
			if(GlobalData.player.loginType == (int)PELDERIX.AuthTypes.Facebook)
			{
				MonoSingleton<PopupManager>.Instance.OpenSystemPopup(SystemPopupTypes.FBLogout, delegate(int btnIndex){

					// Only the left button confirms, signing out of the SDK and then the game; any
					// other button keeps the session.
					if(btnIndex == PELDERIXPopup.LEFT_BUTTON)
					{
						FBWrapper.Logout();
						base.Logout();
					}
				});
			}
		}

		public override void AccountLink(PELDERIX.AuthTypes type, bool isForced)
		{
			if(type == PELDERIX.AuthTypes.Facebook)
			{
				// A forced link reuses the current SDK token and user id without a new SDK login.
				if(isForced)
					AccountForcedLink(type, FBWrapper.AccessToken, Facebook.Unity.AccessToken.CurrentAccessToken.UserId);
				else
				{
					FBWrapper.Login((int result) => {
						
						if(result == PELDERIX.NO_ERROR)
						{
							AccountLink(type, FBWrapper.AccessToken, Facebook.Unity.AccessToken.CurrentAccessToken.UserId);
						}
						else 
						{
							OnAccountLink(result);
						}
					});
				}
			}
		}
		#endregion
		
		private void OnFBLogin(int result, PELDERIX.OnCompleted callback)
		{
			if(result == PELDERIX.NO_ERROR)
			{
				Analytics.TraceEndTime(Analytics.TraceTypes.LOGIN_FB, string.Empty);
				FBWrapper.LoadFriends(FBWrapper.ImageTypes.Small);
				Login(PELDERIX.AuthTypes.Facebook, FBWrapper.AccessToken, string.Empty, callback);
			}
			else
				OnLogin(result, callback);
		}
	}
}
