/*
 * Describes a reel feature by its id, a Type for the feature and a reel set id. Outside subclasses
 * these are fixed once constructed.
 */
namespace Welnetec.Slots.Bonus.Reel.V1
{
    using System;

    public class ReelFeatureBaseData
    {
        public ReelFeatureBaseData(string id, Type featureType, int reelSetId)
        {
            Id = id;
            FeatureType = featureType;
            ReelSetId = reelSetId;
        }

        public string Id { get; protected set; }
        public Type FeatureType { get; protected set; }
        public int ReelSetId { get; protected set; }
    }
}
