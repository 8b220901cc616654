// Stand-in for Tasharen's TNUtils namespace: the namespace only, which SpinErrorWindow imports and uses nothing from.
namespace TNUtils
{
    internal static class TNUtilsModule
    {
    }
}
