/*
 * A serializable holder for the wheel's shop entries; its list starts empty, not null.
 */
using System.Collections.Generic;

[System.Serializable]
public class GoldenWheelData
{
    public List<NET_COMMON_WheelPurchase> shopData = new List<NET_COMMON_WheelPurchase>();
}
