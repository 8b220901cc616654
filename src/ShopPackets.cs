/*
 * Request and reply packets for the shop endpoints, plus the item shapes their lists hold. Each
 * request type overrides URL with its endpoint name; the delivery request also sends a location
 * and an entry path. Each reply extends ResponsePacket with its own fields. Shop items, packages,
 * extinction items and wheel purchases each name their product by a string code or id.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Shop lists and the delivery of purchased items. Read and written with JsonUtility, so the field names are the
/// server's JSON keys.
/// </summary>
[Serializable]
public class NET_GetUserShop_C2S : IPacket
{
    public override string URL { get { return "getUserShop"; } }
}

[Serializable]
public class NET_GetUserShop_S2C : ResponsePacket
{
    public int shopId;
    public int type;
    public string themeImgUrl;
    /// <summary>
    /// Each badge pairs a badgeType with an image url, and shop items carry the same badgeType
    /// field.
    /// </summary>
    public List<NET_COMMON_ShopBadge> badgeList;
    public List<NET_COMMON_PackageProduct> packageList;
    public List<NET_COMMON_ShopItem> shopItemList;
}

[Serializable]
public class NET_GetExtinctionShop_C2S : IPacket
{
    public override string URL { get { return "getExtinctionShop"; } }
}

[Serializable]
public class NET_GetExtinctionShop_S2C : ResponsePacket
{
    public List<NET_COMMON_CoinExtinctionItem> shopItemList;
}

[Serializable]
public class NET_PurchasedItemDelivery_C2S : IPacket
{
    public string location;
    public string entryPath;

    public override string URL { get { return "purchasedItemDelivery"; } }
}

[Serializable]
public class NET_PurchasedItemDelivery_S2C : ResponsePacket
{
    /// <summary>
    /// Besides the increases from the delivery, user carries a full player record.
    /// </summary>
    public long increasedCoin;
    public int increasedVipPoint;
    public int increasedVipLevel;
    public int goldenWheelMultiplier;
    public List<string> unlockMachineIdList;
    public NET_COMMON_PlayerData user;
}

[Serializable]
public class NET_COMMON_ShopBadge
{
    public int badgeType;
    public string url;
}

[Serializable]
public class NET_COMMON_ShopItem
{
    public string productCode;
    public long coin;
    public long totalCoin;
    public int multiplier;
    public int subMultiplier;
    public int vipPoint;
    public int badgeType;
}

[Serializable]
public class NET_COMMON_PackageProduct
{
    public string productCode;
    public long coin;
    public long dailyCoin;
    public int vipPoint;
    public int period;
    /// <summary>
    /// expireTime stays a string; nothing here parses it.
    /// </summary>
    public string expireTime;
    public bool purchasable;
    public bool collectable;
}

[Serializable]
public class NET_COMMON_CoinExtinctionItem
{
    public string productCode;
    public long coin;
    public int vipPoint;
    public int additionalBonus;
}

[Serializable]
public class NET_COMMON_WheelPurchase
{
    public int purchaseType;
    public string productId;
    public int multiple;
    public int fakeMultiple;
    public int vipPoint;
    public int badge;
    public long coinPrice;
}
