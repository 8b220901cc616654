/*
 * A generic callback type for bundle requests, plus the kinds of asset a bundle request can
 * return.
 */
using Welnetec.Utilities;
using UnityEngine;

public delegate void BundleRequestDelegate<T>(BundleDownloadReturnPack<T> result);

public enum BundleReturnType
{
    BUNDLE,
    MAIN_OBJECT,
    TEXTURE,
    UI_ATLAS,
    SPRITE_ATLAS,
}
