/*
 * Records which symbol swaps a feature applied. SymbolSwapsPerReel maps int keys to SymbolSwaps,
 * and each SymbolSwaps maps one symbol name to another.
 */
using FullSerializer;

namespace Welnetec.Slots.Bonus.Reel.V1
{
	using System.Collections.Generic;
	using System.Linq;

	[fsObject( MemberSerialization=fsMemberSerialization.OptIn, VersionString="v1" )]
	public class SymbolSwapFeatureResult : FeatureResult
	{
		public SymbolSwapFeatureResult()
		{
			SymbolSwapsPerReel = new Dictionary<int, SymbolSwaps>();
		}

		public SymbolSwapFeatureResult(string featureId, Dictionary<int, SymbolSwaps> swaps) : base(featureId)
		{
			// Select(x=>x) passes each pair through unchanged, and ToDictionary builds a new map,
			// so adding or removing caller keys later has no effect here; the SymbolSwaps values
			// are still shared objects, and null input throws.
			SymbolSwapsPerReel = swaps.Select(x=>x).ToDictionary(x=>x.Key, x=>x.Value);
		}

		[fsProperty]
		public Dictionary<int, SymbolSwaps> SymbolSwapsPerReel { get; protected set; }
	}

	[fsObject( MemberSerialization=fsMemberSerialization.OptIn, VersionString="v1" )]
	public class SymbolSwaps
	{
		public SymbolSwaps()
		{
			SymbolSwap = new Dictionary<string, string>();
		}

		public SymbolSwaps(Dictionary<string, string> swap)
		{
			// Strings cannot change, so this copy is fully independent of the caller's dictionary.
			SymbolSwap = swap.Select(x=>x).ToDictionary(x=>x.Key, x=>x.Value);
		}

		[fsProperty]
		public Dictionary<string, string> SymbolSwap { get; protected set; }
	}
}
