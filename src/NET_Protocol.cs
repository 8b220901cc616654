/*
 * Data classes that JsonUtility reads from server replies. The spin-result classes describe one
 * spin's outcome. The classes deriving from ResponsePacket are whole reply bodies, which
 * ResponseHandler<T> parses; they carry the common fields such as resultCode next to their own.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class NET_SpinResult {
    public List<int> er;
    public double myMachineRankScore;

    /// <summary>
    /// Initialized here, so a directly constructed result starts with an empty list rather than
    /// null.
    /// </summary>
    public List<NET_SlotInfo_ReelStrip> reelStrips = new List<NET_SlotInfo_ReelStrip>();
}

[System.Serializable]
public class NET_SpinResult_CoinVoucher {
    public long coin;
    public string date;
}

[System.Serializable]
public class NET_SpinResult_SymbolCollection {
    /// <summary>
    /// Each entry is a grid position (x, y) paired with a string value s.
    /// </summary>
    public List<NET_SpinResult_SymbolCollection_Symbol> symbols;
    public int currCount;
    public long stackCoin;
    public long rewardCoin;
}
[System.Serializable]
public class NET_SpinResult_SymbolCollection_Symbol {
    public int x;
    public int y;
    public string s;
}
[System.Serializable]
public class NET_SpinResult_PickPopup {
    public int pickIndex;
    /// <summary>
    /// A list, so one pick can report several triggered entries, each with its own freeSpin and
    /// multiplier values.
    /// </summary>
    public List<NET_SpinResult_PickPopup_Triggered> triggered;
}
[System.Serializable]
public class NET_SpinResult_PickPopup_Triggered {
    public int freeSpin;
    public int multiplier;
}

[System.Serializable]
public class NET_DailyQuestInfo_S2C : ResponsePacket {
    public int remainTime;
    public List<NET_COMMON_DailyQuest> dailyQuests;
}

[System.Serializable]
public class NET_CollectQuestReward_S2C : ResponsePacket {
    public long coin;
}

[System.Serializable]
public class NET_GetRankList_S2C : ResponsePacket {
    public int myRank;
    public double myRankScore;
    public List<NET_UI_User> rankingList;
}

[System.Serializable]
public class NET_FacebookShareReward_S2C : ResponsePacket {
    public long increasedCoin;
}

[System.Serializable]
public class NET_GetRankingMachineList_S2C : ResponsePacket {
    public List<string> machineIdList;
}

[System.Serializable]
public class NET_GetSlotInfo_S2C : ResponsePacket {
    /// <summary>
    /// Both members start as fresh instances, so code reading a constructed packet never meets null
    /// at this level.
    /// </summary>
    public NET_SlotInfo_Slot slot = new NET_SlotInfo_Slot();

    public NET_COMMON_PlayerData userData   = new NET_COMMON_PlayerData();
}

[System.Serializable]
public class NET_GetSlotInfo25_S2C : ResponsePacket {
    public string   jsonData;
    public string   assetBundle;
    public string   prefab;
    public string   betType;
    public List<string> loadingSymbols;
    /// <summary>
    /// Unlike slot and userData, this member has no initializer and stays null on a directly
    /// constructed instance.
    /// </summary>
    public NET_SlotInfo_BetLevel    betLevelInfo;

    public NET_COMMON_PlayerData userData   = new NET_COMMON_PlayerData();
}

[System.Serializable]
public class NET_GenerateNickname_S2C : ResponsePacket {
    public string nickName;
}

/// <summary>
/// Adds no fields, so a handler of this type sees only the ResponsePacket members, such as
/// resultCode.
/// </summary>
[System.Serializable]
public class NET_ConfirmNickname_S2C : ResponsePacket {
}

[System.Serializable]
public class NET_LoadProfileImageList_S2C : ResponsePacket {
    public List<NET_COMMON_ProfileImage> profileImages;
}

[System.Serializable]
public class NET_ConfirmProfileImage_S2C : ResponsePacket {
}

[System.Serializable]
public class NET_RequestPaycoReward_S2C : ResponsePacket {}
