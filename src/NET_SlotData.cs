/*
 * Serializable data classes that hold slot-machine configuration: reel layout, spin timing, bet
 * levels, features, symbols, pays, sounds and ranking. The [Serializable] attribute and public
 * fields let Unity's JsonUtility fill them from JSON. Most list fields start as empty lists so
 * that code building these objects directly can read them without a null check. Key/value pairs
 * use the small NET_SlotInfo_Dictionary_* classes because JsonUtility does not serialize
 * Dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Screen placement and per-reel geometry of a slot window. reelCount sits beside several per-reel
/// lists, but nothing here ties their lengths to it.
/// </summary>
[Serializable]
public class NET_SlotInfo_Layout
{
	public float windowPositionY;
	public float windowPositionX;
	public float windowSize;
	public bool ascendingStagger;
	public int reelCount;
	public List<float> symbolWidths = new List<float>();
	public List<float> symbolHeights = new List<float>();
	public List<float> reelCenters = new List<float>();
	public List<float> reelSpacings = new List<float>();
	public List<int> reelOrientations = new List<int>();
	public List<int> reelContainers = new List<int>();
	public List<int> reelBottomBuffer = new List<int>();
	public List<int> reelTopBuffer = new List<int>();
	/// <summary>
	/// Layer names are stored as key/value pairs because JsonUtility cannot read a Dictionary.
	/// </summary>
	public List<NET_SlotInfo_Dictionary_String> widgetLayers = new List<NET_SlotInfo_Dictionary_String>();
	public List<NET_SlotInfo_LayoutMask> masks = new List<NET_SlotInfo_LayoutMask>();
	public List<string> machineSounds = new List<string>();
	public List<int> reelBottomOffsets = new List<int>();
	public List<int> reelTopOffsets = new List<int>();
	/// <summary>
	/// Defaults to 1 rather than 0 when an instance is constructed.
	/// </summary>
	public float zseparation = 1f;
}
[Serializable]
public class NET_SlotInfo_LayoutMask
{
	public float scaleZ;
	public float scaleY;
	public float scaleX;
	public float posZ;
	public float posY;
	public float posX;
}
/// <summary>
/// Spin speed and hitch settings; endHitch has no initializer, so it is null until assigned or
/// deserialized.
/// </summary>
[Serializable]
public class NET_SlotInfo_SpinTiming
{
	public float startHitchDuration;
	public float startHitchDistance;
	public int spinSpeed;
	public NET_SlotInfo_SpinTiming_EndHitch endHitch;
	public List<int> normalSpinTiming = new List<int>();
	public List<int> anticipSpinTiming = new List<int>();
	public List<int> hitchDuration = new List<int>();
	public List<int> hitchDistance = new List<int>();
}
/// <summary>
/// Parameters for the end-of-spin hitch, grouped as one nested object.
/// </summary>
[Serializable]
public class NET_SlotInfo_SpinTiming_EndHitch
{
	public float x;
	public float y;
	public float duration;
	public int vibrato;
	public float elasticity;
}
/// <summary>
/// Root of the game section; features and bonuses start non-null, while betlevel is null until it
/// is filled.
/// </summary>
[Serializable]
public class NET_SlotInfo_Game
{
	public NET_SlotInfo_BetLevel betlevel;
	public List<int> bigWinLevels = new List<int>();
	public NET_SlotInfo_GameFeatures features = new NET_SlotInfo_GameFeatures();
	public NET_SlotInfo_Bonuses bonuses = new NET_SlotInfo_Bonuses();
}
/// <summary>
/// Bet index bounds and the coin amount per index. Neither list has an initializer, and
/// SlotData.GetEligibleMinBetIndex iterates jackpotEligibleBetIndex, so it must be present once
/// data is loaded.
/// </summary>
[Serializable]
public class NET_SlotInfo_BetLevel
{
	public int defaultBetIndex;
	public int maxBetIndex;
	public int minBetIndex;
	public List<long> betCoins;
	public List<NET_SlotInfo_JackpotEligibleBet> jackpotEligibleBetIndex;
}
/// <summary>
/// Pairs a jackpot grade with a bet index. SlotData.GetEligibleMinBetIndex matches grade against
/// the integer value of a PELDERIX.JackpotTypes member.
/// </summary>
[Serializable]
public class NET_SlotInfo_JackpotEligibleBet
{
	public int grade;
	public int betIndex;
}
/// <summary>
/// Independent feature switches. Nothing here stops several from being on at once.
/// </summary>
[Serializable]
public class NET_SlotInfo_GameFeatures
{
	public bool freeSpinBonusEnabled;
	public bool bonusEggEnabled;
	public bool mysteryPickEnabled;
	public bool wildReelBonusEnabled;
	public bool expandingSymbolBonusEnabled;
	public bool randomWildBonusEnabled;
	public bool pickMiniGameEnabled;
	public bool actionStacksEnabled;
	public bool actionStacksMysteryRevealEnabled;
	public bool multiplyingWildsEnabled;
	public bool reelBackingEnabled;
	public bool anyWayPays;
}
/// <summary>
/// Each bonus is kept as a plain string.
/// </summary>
[Serializable]
public class NET_SlotInfo_Bonuses
{
	public string pick;
	public string randomWild;
	public string mysteryReveal;
	public string replaceReel;
	public string multiplyingWilds;
	public string miniGame;

}
[Serializable]
public class NET_SlotInfo_BonusPick
{
}
[Serializable]
public class NET_SlotInfo_BonusRandomWild
{
}
[Serializable]
public class NET_SlotInfo_BonusMysteryReveal
{
}
[Serializable]
public class NET_SlotInfo_BonusReplaceReel
{
}
/// <summary>
/// Symbol-collection state; the code here enforces no relation between currCount and finishCount.
/// </summary>
[Serializable]
public class NET_SlotInfo_SymbolCollection
{
	public bool hasSymbolCollection;
	public int currCount;
	public int finishCount;
	public long stackCoin;
	public NET_SlotInfo_SymbolCollection_Window window;
	public List<string> symbols = new List<string>();

}
/// <summary>
/// coinPathPositions has no initializer, unlike symbols in the class above.
/// </summary>
[Serializable]
public class NET_SlotInfo_SymbolCollection_Window
{
	public float windowPositionX;
	public float frameLeftPositionX;
	public float frameRightPositionX;
	public float windowSize;
	public float windowPositionY;
	public List<NET_Vector3> coinPathPositions;
	
}
[Serializable]
public class NET_SlotInfo_HitJackpot
{
	public int count;
	public int resetMin;
	public int resetMax;
	public int max;
	public int rate; 
}
/// <summary>
/// Only a normal list of entries is defined.
/// </summary>
[Serializable]
public class NET_SlotInfo_Gaffe
{
	public List<NET_SlotInfo_GaffeData> normal = new List<NET_SlotInfo_GaffeData>();

}
[Serializable]
public class NET_SlotInfo_GaffeData
{
	public string displayName;
	public string symbol;
	public string action;

}
/// <summary>
/// loadingSymbols has no initializer, while the reel sets, swaps and symbol types start as empty
/// objects or lists.
/// </summary>
[Serializable]
public class NET_SlotInfo_Symbols
{
	public string freespinGuaranteeSymbol;
	public List<string> loadingSymbols;
	public NET_SlotInfo_ReelSets reelSets = new NET_SlotInfo_ReelSets();
	public List<NET_SlotInfo_SymbolSwap> symbolSwapDefault = new List<NET_SlotInfo_SymbolSwap>();
	public NET_SlotInfo_SymbolTypes symbolTypes = new NET_SlotInfo_SymbolTypes();
}
/// <summary>
/// Separate reel-set lists for normal and freespin play.
/// </summary>
[Serializable]
public class NET_SlotInfo_ReelSets
{
	public List<NET_SlotInfo_ReelSet> normal = new List<NET_SlotInfo_ReelSet>();
	public List<NET_SlotInfo_ReelSet> freespin = new List<NET_SlotInfo_ReelSet>();
}
[Serializable]
public class NET_SlotInfo_ReelStrip
{
	public List<string> symbols;
}
/// <summary>
/// Each swap set is a list of key/value string pairs.
/// </summary>
[Serializable]
public class NET_SlotInfo_SymbolSwap
{
	public List<NET_SlotInfo_Dictionary_String> swaps = new List<NET_SlotInfo_Dictionary_String>();
}
[Serializable]
public class NET_SlotInfo_SymbolTypes
{
	public List<string> bonuses = new List<string>();
	public List<string> wilds = new List<string>();
	public List<string> hitjackpots = new List<string>();
}
[Serializable]
public class NET_SlotInfo_SymbolType
{
	public string origin;
	public List<string> all = new List<string>();
}
[Serializable]
public class NET_SlotInfo_Payline
{
	public List<int> payline = new List<int>();
}
/// <summary>
/// order, normal and anyPays start as empty lists; each pay entry pairs one symbol with a list of
/// int values.
/// </summary>
[Serializable]
public class NET_SlotInfo_Pays
{
	public List<string> order = new List<string>();
	public List<NET_SlotInfo_Pay> normal = new List<NET_SlotInfo_Pay>();
	public List<NET_SlotInfo_Pay> anyPays = new List<NET_SlotInfo_Pay>();
}
[Serializable]
public class NET_SlotInfo_Pay
{
	public string symbol;
	public List<int> pay = new List<int>();
}
[Serializable]
public class NET_SlotInfo_Sound
{
	public List<NET_SlotInfo_BangupSound> bangupSounds = new List<NET_SlotInfo_BangupSound>();
}
/// <summary>
/// onlyFreeSpin and onlyNormalSpin are separate flags, and no code here prevents both from being
/// set.
/// </summary>
[Serializable]
public class NET_SlotInfo_BangupSound
{
	public string id;
	public float minWinRatio;
	public float maxWinRatio;
	public bool infiniteMax;
	public bool racking;
	public bool onlyFreeSpin;
	public bool onlyNormalSpin;
	public bool isBigWin;

}
[Serializable]
public class NET_SlotInfo_Dictionary_String
{
	public string key;
	public string value;
}
[Serializable]
public class NET_SlotInfo_Dictionary_Int
{
	public string key;
	public int value;
}
[Serializable]
public class NET_SlotInfo_Dictionary_Float
{
	public string key;
	public float value;
}
[Serializable]
public class NET_SlotInfo_Ranking
{
	public NET_Vector3 windowOffset;
	public string beginTime;
	public string endTime;
}
/// <summary>
/// Plain serializable x, y, z fields, used where JSON needs a vector and Unity's Vector3 is not
/// used.
/// </summary>
[Serializable]
public class NET_Vector3
{
	public float x;
	public float y;
	public float z;
}
