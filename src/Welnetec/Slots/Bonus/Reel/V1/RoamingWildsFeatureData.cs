/*
 * Holds the opt-in FullSerializer "v1" settings for a roaming-wilds reel feature: wild definitions
 * by key, multipliers keyed by symbol lists, excluded prize names, a multiplier mode and an
 * all-wins flag. The parameterless constructor starts every collection empty, while the other
 * keeps the caller's collections as given.
 */
using System;
using System.Collections.Generic;
using FullSerializer;

namespace Welnetec.Slots.Bonus.Reel.V1
{
    [fsObject(MemberSerialization = fsMemberSerialization.OptIn,
        VersionString = "v1")]
    public class RoamingWildsFeatureData : ReelFeatureBaseData
    {
        [fsProperty]
        public bool AllWins = false;

        [fsProperty]
        public MULTIPLIER_TYPE MultiplierType = MULTIPLIER_TYPE.FIXED;
        
        public enum MULTIPLIER_TYPE
        {
            FIXED, ADDITIVE, CUMULATIVE
        }

        /// <summary>
        /// Uses reel set 0 and empty collections, so an instance built before or without
        /// deserialized data never exposes null collections.
        /// </summary>
        public RoamingWildsFeatureData() : base("RoamingWildsFeature", typeof(RoamingWildsFeature), 0)
        {
            RoamingWilds = new Dictionary<string, RoamingWilds>();
            WildMultiplier = new Dictionary<List<string>, float>();
            ExcludedPrize = new List<string>();
            ServerClass = "RoamingWildsFeatureData";
        }

        /// <summary>
        /// Stores the passed collections by reference, so later changes by the caller show up here;
        /// null arguments are kept as null.
        /// </summary>
        public RoamingWildsFeatureData(int reelSetId, Dictionary<string, RoamingWilds> randomSymbols, 
            Dictionary<List<string>, float> wildMultiplier, List<string> excludedPrize) :
            base("RoamingWildsFeature",typeof(RoamingWildsFeature),reelSetId)
        {
            RoamingWilds = randomSymbols;
            WildMultiplier = wildMultiplier;
            ExcludedPrize = excludedPrize;
            ServerClass = "RoamingWildsFeatureData";
        }

        [fsProperty]
        public Dictionary<String,RoamingWilds> RoamingWilds { get; protected set; }

        /// <summary>
        /// Keys compare by list reference by default, so a lookup only matches with the same list
        /// instance, not a new list holding equal strings.
        /// </summary>
        [fsProperty]
        public Dictionary<List<string>, float> WildMultiplier { get; protected set; }

        [fsProperty]
        public string ServerClass { get; protected set; }

        [fsProperty]
        public List<string> ExcludedPrize { get; protected set; }
    }
}
