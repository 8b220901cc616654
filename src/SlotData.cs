/*
 * Static store for the configuration of the slot currently loaded, with sections set elsewhere and
 * gated by IsDataLoaded. GetEligibleMinBetIndex looks up jackpot bet thresholds in the game
 * section. usePaylineSystem derives a mode from the window's dimmed payline color.
 */
using System.Collections.Generic;
using UnityEngine;
using PELDERIX = GlobalSlot.PELDERIX;

public class SlotData : MonoBehaviour
{
	public static NET_SlotInfo_Common common;

	public static NET_SlotInfo_Bundles bundles;

	public static NET_SlotInfo_Animation anim;

	public static NET_SlotInfo_Window window;

	public static NET_SlotInfo_Game game;

	public static NET_SlotInfo_Symbols symbol;

	public static NET_SlotInfo_Paylines paylines;

	public static NET_SlotInfo_Pays pays;

	public static NET_SlotInfo_Sound sound;

	public static NET_SlotInfo_Gaffe gaffe;

	public static List<NET_COMMON_Jackpot> jackpot;

	public static NET_COMMON_UserData userdata;

	public static NET_SlotInfo_SymbolCollection symbolCollection;

	public static List<NET_SlotInfo_HitJackpot> hitJackpots;

	public static NET_SlotInfo_Ranking ranking;

	public static string game25data;

	public static string gameBetType25;

	public static NET_SlotInfo_BetLevel betlevel25;

	public static string AssetBunleName25;

	public static string PrefabName25;

	public static List<string> LoadingSymbols25;

	/// <summary>
	/// Returns 0 when data is not loaded or no entry matches. If several entries share a grade, the
	/// last one wins; for example, entries (1,3) and (1,5) give 5 for grade 1.
	/// </summary>
	public static int GetEligibleMinBetIndex(PELDERIX.JackpotTypes type)
	{
		int result = 0;
		if (!IsDataLoaded)
		{
			return result;
		}
		foreach (NET_SlotInfo_JackpotEligibleBet item in game.betlevel.jackpotEligibleBetIndex)
		{
			if (item.grade == (int)type)
			{
				result = item.betIndex;
			}
		}
		return result;
	}

	public static bool IsDataLoaded { get; set; }

	/// <summary>
	/// True whenever the dimmed payline color is anything other than pure white.
	/// </summary>
	public static bool usePaylineSystem
	{
		get
		{
			if (window.paylineDimmedColor.Color != Color.white)
			{
				return true;
			}
			return false;
		}
	}
}
