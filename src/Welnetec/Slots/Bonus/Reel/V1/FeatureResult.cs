/*
 * A result naming its feature by id; the parameterless constructor leaves FeatureId null.
 */
namespace Welnetec.Slots.Bonus.Reel.V1
{
    public class FeatureResult
    {
        public FeatureResult()
        {
        }

        public FeatureResult(string featureId)
        {
            FeatureId = featureId;
        }

        public string FeatureId { get; protected set; }
    }
}
