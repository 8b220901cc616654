/*
 * Holds a position array for each reel, plus each reel's top offset, which maps a reel position to
 * an array index; out-of-range lookups return null or Vector3.zero.
 */
using UnityEngine;

namespace Slot
{
	public class SymbolNodes 
	{
		private Vector3[][] _positions;
		private int[] _topOffsets;
			
		public SymbolNodes(int[] topOffsets, Vector3[][] positions)
		{
			_topOffsets = topOffsets;
			_positions = positions;
		}
		
		public Vector3[] this[int i]
		{
			get
			{
				if (i < 0 || _positions == null || i >= _positions.Length)
					return null;
				return _positions[i];
			}
		}

		public Vector3 SymbolAtPosition(int reelId, int position)
		{
			// Example: top offset 2 and position 3 give index 1.
			int index = position-_topOffsets[reelId];
			if(index < 0 || index >= _positions[reelId].Length)
				return Vector3.zero;
			return _positions[reelId][index];
		}
		
		public int Length
		{
			get { return _positions == null ? 0 : _positions.Length;}
		}
	
	}
}
