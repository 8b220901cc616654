/*
 * Answers client packets locally, with no server, by loading JSON text assets from Resources and
 * patching in the player's coin balance and profile image. Lobby and slot-info requests are read
 * into typed objects with JsonUtility. A spin picks a random recorded result, scales its wins by
 * bet, then writes the new balance back both to the response and to PlayerPrefs. Log packets, and
 * any other packet type, produce a null response.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MiniJSON;
using SlotUtil;

public class OfflineModeData
{
	/// <summary>
	/// Paths are relative to a Resources folder and have no file extension, as Resources.Load
	/// requires.
	/// </summary>
	private const string LOBBY_FILE_PATH = "Data/lobby";
	private const string SLOT_INFO_FILE_PATH = "Data/zeus";
	private const string SPIN_FILE_PATH = "Data/s{0}";
	/// <summary>
	/// PlayerPrefs key that holds the offline coin balance as a string.
	/// </summary>
	private const string OFFLINE_COIN_KEY = "s.om.c";

	private const long DEFAULT_COIN_AMOUNT = 500000;

	private const int MIN_INDEX = 0;
	/// <summary>
	/// Random.Range with int arguments excludes the maximum, so spin files s0 through s29 can be
	/// chosen.
	/// </summary>
	private const int MAX_INDEX = 30;
	
	public string GetResponse(IPacket packet)
	{
		TextAsset textAsset = null;
		string json = null;
	
		if (packet.GetType() == typeof(NET_GetLobbyInfo_C2S))
		{
			textAsset = Resources.Load<TextAsset>(LOBBY_FILE_PATH);
			var lobbyInfo = JsonUtility.FromJson<NET_GetLobbyInfo_S2C>(textAsset.text);
			// The lobby reads the balance from PlayerPrefs and falls back to 500000 the first
			// time.
			lobbyInfo.userData.coin = Convert.ToInt64(PlayerPrefs.GetString(OFFLINE_COIN_KEY, DEFAULT_COIN_AMOUNT.ToString()));
			lobbyInfo.userData.profileImageUrl = GlobalData.player.profileImageUrl;
			json = JsonUtility.ToJson(lobbyInfo);
		} 
		else if (packet.GetType() == typeof(NET_GetSlotInfo_C2S))
		{
			textAsset = Resources.Load<TextAsset>(SLOT_INFO_FILE_PATH);
			var slotInfo = JsonUtility.FromJson<NET_GetSlotInfo_S2C>(textAsset.text);
			// Slot info uses the in-memory coin value instead of PlayerPrefs.
			slotInfo.userData.coin = GlobalData.player.coin;
			slotInfo.userData.profileImageUrl = GlobalData.player.profileImageUrl;
			json = JsonUtility.ToJson(slotInfo);
		}
		else if (packet.GetType() == typeof(NET_Spin_C2S))
		{
			int index = UnityEngine.Random.Range(MIN_INDEX, MAX_INDEX);
			string path = string.Format(SPIN_FILE_PATH, index);

			textAsset = Resources.Load<TextAsset>(path);
			Dictionary<string, object> doc = Json.Deserialize(textAsset.text) as Dictionary<string, object>;

			Dictionary<string, object> spinResult = doc["spinResult"] as Dictionary<string, object>;

			long totalWonCoin = 0;
			List<object> wons = spinResult["w"] as List<object>;
			foreach (Dictionary<string, object> won in wons)
			{
				long wonAmount = (long)won["a"];
				// The recorded amount is multiplied by bet index plus one; for example, index 2
				// and a recorded 1000 gives 3000.
				long scaledAmount = wonAmount * (GlobalData.player.currentBetIndex + 1);

				won["a"] = scaledAmount;
				totalWonCoin += scaledAmount;
			}

			// For example, 10000 coins minus a 500 bet plus 3000 won gives 12500.
			long coinAfterSpin = GlobalData.player.coin - GlobalData.player.currentBetCoin + totalWonCoin;

			Dictionary<string, object> updateInfo =  spinResult["u"] as Dictionary<string, object>;
			updateInfo["coin"] = coinAfterSpin;
			updateInfo["profileImageUrl"] = GlobalData.player.profileImageUrl;

			// Stored so the next lobby response shows the balance after this spin.
			PlayerPrefs.SetString(OFFLINE_COIN_KEY, coinAfterSpin.ToString());

			json = Json.Serialize(doc);
		}
		else if (packet.GetType() == typeof(NET_Log_Popup_C2S)) {}
		else if (packet.GetType() == typeof(NET_Log_Button_C2S)) {}

		// Only releases an asset that was loaded; log packets never load one.
		if (textAsset != null)
		{
			Resources.UnloadAsset(textAsset);
		}
		return json;
	}
}
