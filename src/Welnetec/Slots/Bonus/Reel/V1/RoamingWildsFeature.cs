/*
 * Declares RoamingWildsFeature, a class with no members.
 */
namespace Welnetec.Slots.Bonus.Reel.V1
{
    public class RoamingWildsFeature
    {
    }
}
