/*
 * Lists shared atlas assets so that code can refer to them by symbolic name.
 */
using Welnetec.Utilities;
using UnityEngine;
using UnityEngine.UI;

public enum CommonAssetReference
{
    AtlasMain,
    AtlasDash,
    AtlasVIPCards,
    AtlasJackpot,
    AtlasBellyTags,
}
