// Stand-in for Unity's UI module (UnityEngine.UI): the namespace only, which CommonAssetReference imports and uses nothing from.
namespace UnityEngine.UI
{
    internal static class UIModule
    {
    }
}
