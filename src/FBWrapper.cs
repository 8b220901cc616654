/*
 * Wraps the Facebook Unity SDK for initialization, login, locale and friend lookups, link sharing
 * and app requests, and reports each outcome through a callback once the SDK answers. All state is
 * static: the access token, locale and friend list are written inside SDK callbacks, so they only
 * hold fresh values after the matching callback has run. Init is meant to come first, because
 * Login and the Graph API calls all go through the SDK it starts. Graph responses are parsed with
 * MiniJSON into dictionaries, and friend entries are flattened into UserData objects by the
 * deserialize helpers at the end.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using Facebook.MiniJSON;
using SlotUtil;
using PELDERIX = GlobalSlot.PELDERIX;

public class FBWrapper
{
	public enum AppRequestTypes
	{
		Invite,
		SendGift,
	}
	
	public enum FeedTypes
	{
		JackpotWin,
		VipJackpotWin,
		TournamentWin,
		BigWin,
		SuperWin,
		EpicWin,
	}
	
	/// <summary>
	/// Each value is a pixel size that is sent as both width and height of the Graph picture field;
	/// for example, Large gives picture.width(200).height(200).
	/// </summary>
	public enum ImageTypes
	{
		Small = 50,
		Normal = 100,
		Large = 200,
		XLarge = 320,
	}

	/// <summary>
	/// Set only by the Init callback, so it stays false while SDK initialization is still running.
	/// </summary>
	public static bool IsInitialized { get; private set; }
	/// <summary>
	/// Filled by Login or token refresh; read it only after the Login callback has fired.
	/// </summary>
	public static string AccessToken { get; private set; }
	public static string Locale { get; private set; }
	/// <summary>
	/// Null before the first LoadFriends, and null again while a LoadFriends request is in flight.
	/// </summary>
	public static List<UserData> Friends { get; private set; }

	private const string KEY_ID = "id";
	private const string KEY_NAME = "name";
	private const string KEY_LOCALE = "locale";
	private const string KEY_DATA = "data";
	private const string KEY_URL = "url";
	private const string KEY_PICTURE = "picture";

	/// <summary>
	/// Placeholder locale set at Init; it is kept unless LoadUserLocale later reads a locale field.
	/// </summary>
	private const string DEFAULT_LOCALE = "en_ZZ";

	/// <summary>
	/// Read permissions requested by the first-time login path.
	/// </summary>
	private static List<string> _permissions = new List<string>() { "public_profile", "email", "user_friends" };

	public delegate void UserDataDelegate(UserData data);
	public delegate void FriendsDelegate(List<UserData> datas);

	/// <summary>
	/// The callback only fires on first initialization. If the SDK is already initialized, only
	/// ActivateApp runs and the callback is never invoked, so a caller waiting on it must not call
	/// Init twice.
	/// </summary>
	public static void Init(PELDERIX.OnCompleted callback = null)
	{
		if (!FB.IsInitialized)
		{
			Locale = DEFAULT_LOCALE;
			FB.Init(Configuration.FB_APP_ID,true,true,true,false,true,null,"en_US",null,delegate
			{
				FB.ActivateApp();
				IsInitialized = true;
				if (callback != null)
				{
					callback.Invoke(PELDERIX.NO_ERROR);
				}
			});
		}
		else
		{
			FB.ActivateApp();
		}
	}

	/// <summary>
	/// An existing session is refreshed rather than logged in again, so both paths end with
	/// AccessToken set before the callback runs.
	/// </summary>
	public static void Login(PELDERIX.OnCompleted callback)
	{
		if (FB.IsLoggedIn)
		{
			RefreshAccessToken(callback);
		}
		else
		{
			_Login(callback);
		}
	}

	private static void RefreshAccessToken(PELDERIX.OnCompleted callback)
	{
		FB.Mobile.RefreshCurrentAccessToken(delegate(IAccessTokenRefreshResult result)
		{
			// callback을 호출하기 전에 로그인 상태를 반영하기 위해 이쪽 라인을 추가합니다.
			FBWrapper.AccessToken = Facebook.Unity.AccessToken.CurrentAccessToken.TokenString;
			// Replaces the token read above with the refreshed one, but only when the refresh
			// returned a token and the session is still logged in.
			if (FB.IsLoggedIn && result.AccessToken != null)
			{
				FBWrapper.AccessToken = result.AccessToken.TokenString;
			}
			// Always reports NO_ERROR, whatever the refresh result was.
			callback.Invoke(PELDERIX.NO_ERROR);
		});
	}

	private static void _Login(PELDERIX.OnCompleted callback)
	{
		FB.LogInWithReadPermissions(_permissions, delegate
		{
			if (FB.IsLoggedIn)
			{
				FBWrapper.AccessToken = Facebook.Unity.AccessToken.CurrentAccessToken.TokenString;
				callback.Invoke(PELDERIX.NO_ERROR);
			}
			else
			{
				// Covers both a user cancel and any other login failure, since only FB.IsLoggedIn
				// is checked.
				callback.Invoke(PELDERIX.LOGIN_CANCELLED_ERROR);
			}
		});
	}

	public static void Logout()
	{
		FB.LogOut();
	}

	/// <summary>
	/// A Graph error is logged and Locale keeps its previous value, yet the callback still gets
	/// NO_ERROR, so callers cannot tell the two cases apart.
	/// </summary>
	public static void LoadUserLocale(PELDERIX.OnCompleted callback)
	{
		FB.API("/me?fields=locale", HttpMethod.GET, delegate(IGraphResult result)
		{
			if (string.IsNullOrEmpty(result.Error))
			{
				Dictionary<string, object> dictionary = Json.Deserialize(result.RawResult) as Dictionary<string, object>;
				if (dictionary.ContainsKey(KEY_LOCALE))
				{
					Locale = dictionary[KEY_LOCALE] as string;
				}
			}
			else
			{
				Log.Error(string.Format("Failed to get facebook user info. error:{0}", result.Error));
			}
			callback.Invoke(PELDERIX.NO_ERROR);
		});
	}

	public static void LoadFriends(ImageTypes type, FriendsDelegate callback = null)
	{
		// Cleared first so readers of Friends can tell that a load is pending.
		Friends = null;
		string graphPath = string.Format("/me/friends?fields=id,name,picture.width({0}).height({0})", (int)type);
		FB.API(graphPath, HttpMethod.GET, delegate(IGraphResult result)
		{
			List<UserData> list = new List<UserData>();
			if (string.IsNullOrEmpty(result.Error))
			{
				DeserializeFBUserDatas(result.RawResult, ref list);
			}
			// On a Graph error this publishes an empty list, not null.
			Friends = list;
			if (callback != null)
			{
				callback.Invoke(list);
			}
		});
	}

	/// <summary>
	/// Unlike LoadFriends, this does not touch Friends, and the callback is invoked without a null
	/// check, so it must be supplied. At most 200 entries are requested.
	/// </summary>
	public static void LoadInvitableFriends(ImageTypes type, FriendsDelegate callback)
	{
		string graphPath = "/me/invitable_friends?limit=200&fields=id,name,picture.width(" + (int)type + ").height(" + (int)type + ")";
		FB.API(graphPath, HttpMethod.GET, delegate(IGraphResult result)
		{
			List<UserData> list = new List<UserData>();
			if (string.IsNullOrEmpty(result.Error))
			{
				DeserializeFBUserDatas(result.RawResult, ref list);
			}
			callback(list);
		});
	}

	public static void FeedShare(FeedTypes type, PELDERIX.OnCompleted callback)
	{
		// The enum name is placed into the configured link format; for example, BigWin puts the
		// text "BigWin" into the link.
		Uri link = new Uri(string.Format(Configuration.FEED_LINK, type.ToString()));
		string description = string.Format(LanguagePack.GetString(LanguagePack.Keys.FB_SHARE_DESCRIPTION), Configuration.PRODUCT_NAME);
		FB.ShareLink(link, Configuration.PRODUCT_NAME, description, link, delegate (IShareResult result)
		{
			if (string.IsNullOrEmpty(result.Error))
			{
				Dictionary<string, object> dictionary = MiniJSON.Json.Deserialize(result.RawResult) as Dictionary<string, object>;
				// A cancelled key that is true means USER_CANCELLED; a missing or false key counts
				// as a successful share.
				if (dictionary.ContainsKey("cancelled"))
				{
					if (Convert.ToBoolean(dictionary["cancelled"]))
					{
						callback(ErrorCode.USER_CANCELLED);
						return;
					}
				}
				
				// The share event is tracked only on success, before the callback.
				AdjustManager.trackEvent("Share_FB");
				callback(PELDERIX.NO_ERROR);
			}
			else
			{
				callback.Invoke(ErrorCode.FB_FEED_FAIL);
			}
		});
	}

	public static void AppRequest(AppRequestTypes type, List<string> userIds, PELDERIX.OnCompleted callback)
	{
		string[] appRequestIds = null;
		// With a null or empty id list no dialog opens and the callback gets the code 1 directly.
		if (userIds != null && userIds.Count > 0)
		{
			appRequestIds = userIds.ToArray();
			string content = null;
			switch (type)
			{
				case AppRequestTypes.Invite:
					content = string.Format(LanguagePack.GetString(LanguagePack.Keys.FB_INVITE_MESSAGE), Configuration.PRODUCT_NAME);
					break;
				case AppRequestTypes.SendGift:
					// The gift message is formatted with the current GlobalData.GiftCoins value at
					// the time of the call.
					content = string.Format(LanguagePack.GetString(LanguagePack.Keys.FB_SEND_GIFT_MESSAGE), GlobalData.GiftCoins);
					break;
			}
			FB.AppRequest(content, appRequestIds, null, null, null, null, null, delegate (IAppRequestResult result)
			{
				if (string.IsNullOrEmpty(result.Error))
				{
					Dictionary<string, object> dictionary = MiniJSON.Json.Deserialize(result.RawResult) as Dictionary<string, object>;
					if (dictionary.ContainsKey("cancelled"))
					{
						if (Convert.ToBoolean(dictionary["cancelled"]))
						{
							callback(ErrorCode.USER_CANCELLED);
							return;
						}
					}
					callback(PELDERIX.NO_ERROR);
				}
				else
				{
					Log.Error("FB AppRequest Fail : " + result.Error);
					callback(ErrorCode.FB_APP_REQUEST_FAIL);
				}
			});
		}
		else
		{
			callback(1);
		}
	}

	/// <summary>
	/// Reads the top-level id, name and url keys. Keys that are missing leave the matching UserData
	/// field as it was.
	/// </summary>
	private static void DeserializeFBUserData(string jsonString, ref UserData userData)
	{
		Dictionary<string, object> dictionary = Json.Deserialize(jsonString) as Dictionary<string, object>;
		if (dictionary.ContainsKey(KEY_ID))
		{
			userData.Id = dictionary[KEY_ID] as string;
		}
		if (dictionary.ContainsKey(KEY_NAME))
		{
			userData.Name = dictionary[KEY_NAME] as string;
		}
		if (dictionary.ContainsKey(KEY_URL))
		{
			userData.ProfileImageUrl = dictionary[KEY_URL] as string;
		}
	}

	/// <summary>
	/// Expects {"data":[{"id","name","picture":{"data":{"url"}}}]} and appends one UserData per
	/// entry. It does not clear the list first, so callers pass in a fresh list.
	/// </summary>
	private static void DeserializeFBUserDatas(string jsonString, ref List<UserData> userDatas)
	{
		Dictionary<string, object> dictionary = (Json.Deserialize(jsonString) as Dictionary<string, object>);
		List<object> list = dictionary[KEY_DATA] as List<object>;
		foreach (object item in list)
		{
			Dictionary<string, object> friend = item as Dictionary<string, object>;
			Dictionary<string, object> pictureData = ((Dictionary<string, object>)friend[KEY_PICTURE])[KEY_DATA] as Dictionary<string, object>;
			string id = friend[KEY_ID] as string;
			string name = friend[KEY_NAME] as string;
			string url = pictureData[KEY_URL] as string;
			UserData friendData = new UserData
			{
				Id = id,
				Name = name,
				ProfileImageUrl = url
			};
			userDatas.Add(friendData);
		}
	}
}
