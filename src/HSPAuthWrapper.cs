/*
 * Wraps the HSPCore platform login API behind static calls that use the game's PELDERIX auth types
 * and result codes. Init configures zone, market and log level once and creates the HSPCore
 * instance that the other calls reach through GetInstance. Login results pass through LoginCB or a
 * delegate into OnLogin, which turns platform codes into PELDERIX codes. While RestoreSession is
 * running, AccountMapping stores its request in _savedAccountMappingData instead of sending it,
 * and RestoreSessionCB replays it when the restore completes.
 */
using UnityEngine;
using System.Collections.Generic;

using PELDERIX = GlobalSlot.PELDERIX;

public class HSPAuthWrapper
{
	/// <summary>
	/// prevMemberNo is passed only when the identity is already mapped to another member; other
	/// results leave it null.
	/// </summary>
	public delegate void OnAccountMappingCompleted(int code, long? prevMemberNo = null);

	public static bool IsInitialized { get; private set; }

	public static bool IsLoggedIn 
	{ 
		get { return HSPCore.IsLoggedIn; }
	}

	public static string Ticket
	{
		get { return HSPCore.Ticket; }
	}

	public static long MemberNo
	{
		get { return HSPCore.MemberNo; }
	}

	/// <summary>
	/// Converts the platform's current login type into an AuthTypes value; a missing instance or
	/// any type not listed gives Unknown.
	/// </summary>
	public static PELDERIX.AuthTypes LoggedInType
	{
		get
		{
			if (HSPCore.GetInstance() == null)
				return PELDERIX.AuthTypes.Unknown;

			switch (HSPCore.GetInstance().GetLoginType()) 
			{
			case HSPCore.HSPLoginType.GUEST:
				return PELDERIX.AuthTypes.Guest;
			case HSPCore.HSPLoginType.FACEBOOK:
				return PELDERIX.AuthTypes.Facebook;
			case HSPCore.HSPLoginType.PAYCO:
				return PELDERIX.AuthTypes.Payco;
			case HSPCore.HSPLoginType.HANGAME:
				return PELDERIX.AuthTypes.Hangame;
			case HSPCore.HSPLoginType.GOOGLE:
				return PELDERIX.AuthTypes.Google;
			}

			return PELDERIX.AuthTypes.Unknown;
		}
	}

	private static bool _processingRestoreSession = false;
	private static AccountMappingParams _savedAccountMappingData = null;

	public static void Init(int gameNo, string gameId, string gameVersion, 
		Configuration.Zones zone, Configuration.MarketTypes market, SlotUtil.Log.LogLevels logLevel)
	{
		// Repeated calls after a successful setup return here, so configuration cannot be changed
		// later; a failed CreateInstance leaves IsInitialized false and lets a later call retry.
		if (IsInitialized)
			return;

		// Only the Real zone selects the production launching zone; every other zone falls back to
		// the alpha one.
		switch(zone) 
		{
		case Configuration.Zones.Real:
			HSPConfiguration.LaunchingZone = HSPLaunchingZoneType.REAL_TOAST;
			break;
		default:
			HSPConfiguration.LaunchingZone = HSPLaunchingZoneType.ALPHA_KR;
			break;
		}

		switch(market) 
		{
		case Configuration.MarketTypes.Google:
			HSPConfiguration.MarketCode = "KG";
			HSPConfiguration.StoreId = "GG";
			break;
		case Configuration.MarketTypes.One:
			HSPConfiguration.MarketCode = "KS";
			HSPConfiguration.StoreId = "TS";
			break;
		}

		switch(logLevel) 
		{
		case SlotUtil.Log.LogLevels.High:
			HSPConfiguration.LogLevel = HSPLogLevelType.HIGH;
			break;
		default:
			HSPConfiguration.LogLevel = HSPLogLevelType.LOW;
			break;
		}

		IsInitialized = HSPCore.CreateInstance(gameNo, gameId, gameVersion);
	}

	public static void Login(PELDERIX.AuthTypes type, PELDERIX.OnCompleted callback, string accessToken = "", string country = "")
	{
		// Facebook login passes the externally obtained SDK token under the key accessToken; all
		// other types use the provider login, with any type not mapped below treated as guest.
		if (type == PELDERIX.AuthTypes.Facebook)
		{
			Dictionary<string, string> externalTokenDic = new Dictionary<string, string>();
			externalTokenDic.Add("accessToken", accessToken);

			HSPCore.Login("facebook", delegate (HSPResult result) {

				OnLogin(result, callback);
			}, externalTokenDic);
		}
		else
		{
			HSPCore.HSPOAuthProviderType providerType = HSPCore.HSPOAuthProviderType.GUEST;

			switch(type)
			{
			case PELDERIX.AuthTypes.Payco:
				providerType = HSPCore.HSPOAuthProviderType.PAYCO;
				break;
			case PELDERIX.AuthTypes.Hangame:
				providerType = HSPCore.HSPOAuthProviderType.HANGAME;
				break;
			case PELDERIX.AuthTypes.Google:
				providerType = HSPCore.HSPOAuthProviderType.GOOGLE;
				break;
			}
			
			HSPCore.GetInstance().Login(providerType, new LoginCB(callback));
		}
	}

	public static void TestLogin(string uuid, PELDERIX.OnCompleted callback)
	{
	}

	/// <summary>
	/// Restore runs only when the platform already reports a login; the flag set here makes
	/// AccountMapping defer its request until RestoreSessionCB clears it.
	/// </summary>
	public static void RestoreSession(PELDERIX.OnCompleted callback)
	{
		if(HSPCore.IsLoggedIn) {
			_processingRestoreSession = true;
			HSPCore.GetInstance().Login(false, new RestoreSessionCB(callback));
		}
	}

	class LoginCB : HSPCore.HSPLoginCB
	{
		PELDERIX.OnCompleted _callback;

		public LoginCB(PELDERIX.OnCompleted callback)
		{
			_callback = callback;
		}

		public void OnLogin(HSPResult result, bool isPlayable)
		{
			HSPAuthWrapper.OnLogin(result, _callback);
		}
	}

	class RestoreSessionCB : HSPCore.HSPLoginCB
	{
		PELDERIX.OnCompleted _callback;

		public RestoreSessionCB(PELDERIX.OnCompleted callback)
		{
			_callback = callback;
		}

		public void OnLogin(HSPResult result, bool isPlayable)
		{
			// The flag is cleared first so later AccountMapping calls go straight to the platform;
			// a request saved during the restore is then sent, and the raw result code reaches the
			// callback without OnLogin's conversion.
			_processingRestoreSession = false;
			if(_savedAccountMappingData!=null) {
				AccountMappingWithSavedData();
			}

			if(_callback!=null) {
				_callback(result.GetCode());
			}
		}
	}

	public static void AccountMapping(PELDERIX.AuthTypes type, bool canOverwrite, string accessToken, OnAccountMappingCompleted callback)
	{
		// Only one deferred request is kept: a second call during the same restore replaces the
		// first, and the saved request is replayed as a Facebook mapping because the type is not
		// stored.
		if(_processingRestoreSession) {
			SaveAccountMappingData(canOverwrite, accessToken, callback);
			return;
		}

		if(type == PELDERIX.AuthTypes.Facebook)
		{
			Dictionary<string, string> externalTokenDic = new Dictionary<string, string>();
			externalTokenDic.Add("accessToken", accessToken);

			HSPCore.GetInstance().RequestMappingToAccount("facebook", canOverwrite, externalTokenDic, new AccountMappingCB(callback));
		}
		else
		{
			SlotUtil.Log.Warning("Invalid params");
		}
	}

	class AccountMappingCB : HSPCore.HSPReMappingAndMemberNoCB
	{
		OnAccountMappingCompleted _callback;

		public AccountMappingCB(OnAccountMappingCompleted callback)
		{
			_callback = callback;
		}

		/// <summary>
		/// Success and the already-mapped code become PELDERIX codes, the latter with the member
		/// number that holds the identity; any result also clears the deferred request.
		/// </summary>
		public void OnIdpIDMap(HSPResult result, long prevMemberNo)
		{
            if(result.IsSuccess()) {
				_callback(PELDERIX.NO_ERROR);
			}
			else if (result.GetCode() == PlatformCommon.Code.HSP_ALREADY_MAPPED_ACCOUNT)
			{
				_callback(PELDERIX.ALREADY_MAPPED_WITH_OTHERS_ACCOUNT, prevMemberNo);
			}
			else {
				_callback(result.GetCode());
			}

			_savedAccountMappingData = null;
		}
	}
	class AccountMappingParams
	{
		public bool CanOverwrite { get;set; }
		public string AccessToken { get;set; }
		public OnAccountMappingCompleted Callback { get;set; }
	}

	/// <summary>
	/// Does nothing, and never calls back, when the platform reports no login.
	/// </summary>
	public static void Logout(PELDERIX.OnCompleted callback = null)
	{
		if(HSPCore.IsLoggedIn) {
			HSPCore.GetInstance().Logout(new LogoutCB(callback));
		}
	}

	class LogoutCB : HSPCore.HSPLogoutCB
	{
		PELDERIX.OnCompleted _callback;

		public LogoutCB(PELDERIX.OnCompleted callback)
		{
			_callback = callback;
		}

		public void OnLogout(HSPResult result)
		{
			if(_callback!=null) {
				_callback(result.GetCode());
			}
		}
	}

	static void SaveAccountMappingData(bool canOverwrite, string accessToken, OnAccountMappingCompleted callback)
	{
		_savedAccountMappingData = new AccountMappingParams() {
			CanOverwrite = canOverwrite,
			AccessToken = accessToken,
			Callback = callback,
		};
	}

	static void AccountMappingWithSavedData()
	{
		Dictionary<string, string> externalTokenDic = new Dictionary<string, string>();
		externalTokenDic.Add("accessToken", _savedAccountMappingData.AccessToken);

		HSPCore.GetInstance().RequestMappingToAccount("facebook", _savedAccountMappingData.CanOverwrite, externalTokenDic, 
			new AccountMappingCB(_savedAccountMappingData.Callback));
	}

	/// <summary>
	/// Maps a platform login result to a PELDERIX code; a success still reports
	/// UPDATE_CHECKED_ERROR when the launching state says a newer client exists, and unlisted
	/// failure codes pass through unchanged.
	/// </summary>
	static void OnLogin(HSPResult result, PELDERIX.OnCompleted callback)
	{
		if (result.IsSuccess()) 
		{
			if(HSPCore.GetInstance().GetServiceProperties().GetLaunchingState() == HSPServiceProperties.HSPLaunchingState.HSP_LAUNCHINGSTATE_CLIENT_LATESET_VERSION_EXIST) {
				callback(PELDERIX.UPDATE_CHECKED_ERROR);
			}
			else {
				callback(PELDERIX.GENERAL_SUCCESS);
			}
		}
		else if (result.GetCode() == PlatformCommon.Code.HSP_USER_CANCELLED)
		{
			callback(PELDERIX.LOGIN_CANCELLED_ERROR);
		}
		else if (result.GetCode() == PlatformCommon.Code.HSP_CONNECTION_FAIL || result.GetCode() == PlatformCommon.Code.HSP_LAUNCHING_CONNECTION_FAIL)
		{
			callback(PELDERIX.NETWORK_ERROR);
		}
		else if (result.GetCode() == PlatformCommon.Code.HSP_TIMEOUT)
		{
			callback(PELDERIX.TIMEOUT_ERROR);
		}
		else if (result.GetCode() == PlatformCommon.Code.HSP_GAME_UPDATE_REQUIRED)
		{
			callback(PELDERIX.VERSION_UP_REQUIRED);
		}
		else if (result.GetCode() == PlatformCommon.Code.HSP_GAME_UPDATE_RECOMMENDED)
		{
			callback(PELDERIX.UPDATE_CHECKED_ERROR);
		}
		else if (result.GetCode() == PlatformCommon.Code.HSP_DRAMETOR_INSPECTION ||
			result.GetCode() == PlatformCommon.Code.HSP_GAME_INSPECTION ||
			result.GetCode() == PlatformCommon.Code.HSP_PLATFORM_INSPECTION)
		{
			// All three inspection codes are reported as one maintenance code.
			callback(PELDERIX.MAINTENANCE_ERROR);
		}
		else if (result.GetCode() == PlatformCommon.Code.HSP_NOT_ALLOWED_USER)
		{
			callback(PELDERIX.NO_SERVICE_ERROR);
		}
		else
		{ 
			callback(result.GetCode());
		}
	}
}
