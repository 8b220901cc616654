/*
 * Carries the outcome of a roaming-wilds feature: where each roaming wild landed, by key, and a
 * multiplier per symbol position. The full constructor copies both input dictionaries into new
 * ones, so the result does not share those dictionary objects with the caller.
 */
using System.Collections.Generic;
using System.Linq;
using FullSerializer;
using Welnetec.Slots.Reels.V1;

namespace Welnetec.Slots.Bonus.Reel.V1
{
    [fsObject(MemberSerialization = fsMemberSerialization.OptIn,
        VersionString = "v1")]
    public class RoamingWildsFeatureResult : FeatureResult
    {
        public RoamingWildsFeatureResult()
        {
            RoamingWildsLocations = new Dictionary<string, SymbolVertexData>();
            SymbolIndexMultiplier = new Dictionary<SymbolVertexData, float>();
        }

        public RoamingWildsFeatureResult(string featureId,
            Dictionary<string, SymbolVertexData> roamingWildsLocations, Dictionary<SymbolVertexData, float> symbolIndexMultiplier)
            : base(featureId)
        {
            // Select(x => x) passes pairs through unchanged, and ToDictionary builds a new
            // dictionary; a null argument throws ArgumentNullException here.
            RoamingWildsLocations = roamingWildsLocations
                .Select(x => x)
                .ToDictionary(x => x.Key, x => x.Value);
            SymbolIndexMultiplier = symbolIndexMultiplier
                .Select(x=>x)
                .ToDictionary(x => x.Key, x => x.Value);
        }

        [fsProperty]
        public Dictionary<string, SymbolVertexData> RoamingWildsLocations { get; protected set; }
        
        [fsProperty]
        public Dictionary<SymbolVertexData, float> SymbolIndexMultiplier { get; protected set; }
    }
}
