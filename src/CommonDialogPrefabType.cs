/*
 * Lists the common dialog prefab kinds; each StringValue attribute holds the string tied to its
 * member, and for several members that string differs from the member name.
 */
using Welnetec.Utilities;

public enum CommonDialogPrefabType
{
    [StringValue("UNKNOWN")]
    Unknown,

    [StringValue("Download")]
    Download,

    [StringValue("Small2Button")]
    SmallTwoButton,

    [StringValue("Small1ButtonX")]
    SmallOneButtonX,

    [StringValue("LargeOffer1Button")]
    LargeOfferOneButton,

    [StringValue("LargeOffer2ButtonX")]
    LargeOfferTwoButtonX,

    [StringValue("LargeStatus1ButtonX")]
    LargeStatus1ButtonX,
}
