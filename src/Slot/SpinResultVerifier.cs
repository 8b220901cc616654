using UnityEngine;

namespace Slot
{
	/// <summary>
	/// Checks the landed window against the symbols the last spin reply's stops put there, and logs
	/// a mismatch.
	/// </summary>
	public static class SpinResultVerifier
	{
		private static string[][] _expected;

		/// <summary>
		/// expected[reel] holds the strip entries every window slot (buffers included) shows at the
		/// stop; null checks nothing.
		/// </summary>
		public static void Expect(string[][] expected)
		{
			_expected = expected;
		}

		public static void VerifySpinResult(Symbol[][] windowSymbols)
		{
			if (_expected == null)
			{
				return;
			}
			for (int reel = 0; reel < windowSymbols.Length; reel++)
			{
				for (int slot = 0; slot < windowSymbols[reel].Length; slot++)
				{
					if (windowSymbols[reel][slot].SymbolType != _expected[reel][slot])
					{
						Debug.LogError(string.Format("Spin result mismatch on reel {0} slot {1}: {2}, expected {3}",
							reel, slot, windowSymbols[reel][slot].SymbolType, _expected[reel][slot]));
					}
				}
			}
			_expected = null;
		}
	}
}
