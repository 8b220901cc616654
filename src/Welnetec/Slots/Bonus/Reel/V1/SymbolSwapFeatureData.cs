/*
 * Holds the settings for the symbol swap feature and is serialized by FullSerializer, which writes
 * only the members marked fsProperty. Each constructor passes a feature id, the SymbolSwapFeature
 * type and a reel set id to the base class, and sets ServerClass to the same fixed name. The
 * choices form a weighted list, and each option is a map from int keys to SymbolSwaps.
 */
namespace Welnetec.Slots.Bonus.Reel.V1
{
	using System.Collections.Generic;
	using System.Linq;
	using FullSerializer;
	using Welnetec.V1;

	[fsObject( MemberSerialization=fsMemberSerialization.OptIn, VersionString="v1" )]
	public class SymbolSwapFeatureData : ReelFeatureBaseData
	{
		/// <summary>
		/// Without arguments, the id is "SymbolSwapFeature", the reel set is 0 and the choice list
		/// starts empty.
		/// </summary>
		public SymbolSwapFeatureData() : base("SymbolSwapFeature", typeof(SymbolSwapFeature), 0)
		{
			SymbolSwapPerReelChoices = new List<WeightedItem<Dictionary<int, SymbolSwaps>>>();
			ServerClass = "SymbolSwapFeatureData";
		}

		public SymbolSwapFeatureData(int reelSetId, List<WeightedItem<Dictionary<int, SymbolSwaps>>> symbolSwapChoices ) : base("SymbolSwapFeature", typeof(SymbolSwapFeature), reelSetId)
		{
			// ToList copies only the outer list, so the dictionaries inside stay shared with the
			// caller; a null argument throws.
			SymbolSwapPerReelChoices = symbolSwapChoices.ToList();
			ServerClass = "SymbolSwapFeatureData";
		}

		public SymbolSwapFeatureData(string id, int reelSetId, List<WeightedItem<Dictionary<int, SymbolSwaps>>> symbolSwapChoices) : base(id, typeof(SymbolSwapFeature),reelSetId)
		{
			SymbolSwapPerReelChoices = symbolSwapChoices.ToList();
			ServerClass = "SymbolSwapFeatureData";
		}

		[fsProperty]
		public List<WeightedItem<Dictionary<int, SymbolSwaps>>> SymbolSwapPerReelChoices { get; protected set; }

		[fsProperty]
		public string ServerClass { get; protected set; }
	}
}
