using UnityEngine;
using System;
using System.Collections.Generic;
using MiniJSON;
using SlotUtil;

/// <summary>
/// Answers requests locally from JSON files under Resources and keeps the offline coin balance in
/// PlayerPrefs.
/// </summary>
public class OfflineModeData
{
	private const string ML_F_PATH = "Data/lobby";
	private const string SM_F_PATH = "Data/zeus";
	private const string S_F_PATH = "Data/s{0}";
	private const string P_KEY = "s.om.c";

	private const long D_C_A = 500000;

	private const int MIN_INDEX = 0;
	private const int MAX_INDEX = 30;
	
	public string GetResponse(IPacket packet)
	{
		TextAsset textAsset = null;
		string json = null;
	
		if (packet.GetType() == typeof(NET_GetLobbyInfo_C2S))
		{
			textAsset = Resources.Load<TextAsset>(ML_F_PATH);
			var tmp = JsonUtility.FromJson<NET_GetLobbyInfo_S2C>(textAsset.text);
			// Uses the balance saved by the last offline spin, or 500000 when nothing has been
			// saved yet.
			tmp.userData.coin = Convert.ToInt64(PlayerPrefs.GetString(P_KEY, D_C_A.ToString()));
			tmp.userData.profileImageUrl = GlobalData.player.profileImageUrl;
			json = JsonUtility.ToJson(tmp);
		} 
		else if (packet.GetType() == typeof(NET_GetSlotInfo_C2S))
		{
			textAsset = Resources.Load<TextAsset>(SM_F_PATH);
			var tmp = JsonUtility.FromJson<NET_GetSlotInfo_S2C>(textAsset.text);
			tmp.userData.coin = GlobalData.player.coin;
			tmp.userData.profileImageUrl = GlobalData.player.profileImageUrl;
			json = JsonUtility.ToJson(tmp);
		}
		else if (packet.GetType() == typeof(NET_Spin_C2S))
		{
			// The int overload excludes its upper bound, so files s0 through s29 must all exist.
			int index = UnityEngine.Random.Range(MIN_INDEX, MAX_INDEX);
			string path = string.Format(S_F_PATH, index);

			textAsset = Resources.Load<TextAsset>(path);
			Dictionary<string, object> doc = Json.Deserialize(textAsset.text) as Dictionary<string, object>;

			Dictionary<string, object> spinResult = doc["spinResult"] as Dictionary<string, object>;

			long totalWonCoin = 0;
			List<object> wons = spinResult["w"] as List<object>;
			foreach (Dictionary<string, object> won in wons)
			{
				long wonAmount = (long)won["a"];
				// Scales the sample payout by bet index plus one, e.g. 200 at index 2 becomes 600.
				long pAmount = wonAmount * (GlobalData.player.currentBetIndex + 1);

				won["a"] = pAmount;
				totalWonCoin += pAmount;
			}

			// E.g. 1,000,000 coins, a 5,000 bet and 600 won give 995,600. That total is saved so
			// the next lobby load shows it.
			long aftCoin = GlobalData.player.coin - GlobalData.player.currentBetCoin + totalWonCoin;

			Dictionary<string, object> updateInfo =  spinResult["u"] as Dictionary<string, object>;
			updateInfo["coin"] = aftCoin;
			updateInfo["profileImageUrl"] = GlobalData.player.profileImageUrl;

			PlayerPrefs.SetString(P_KEY, aftCoin.ToString());

			json = Json.Serialize(doc);
		}
		else if (packet.GetType() == typeof(NET_Log_Popup_C2S)) {}
		else if (packet.GetType() == typeof(NET_Log_Button_C2S)) {}

		// Log packets and unknown packet types return null.
		if (textAsset != null)
		{
			Resources.UnloadAsset(textAsset);
		}
		return json;
	}
}
