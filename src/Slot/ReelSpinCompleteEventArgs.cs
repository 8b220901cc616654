/*
 * Event data carrying the ReelResult of a reel that finished spinning.
 */
using System;

namespace Slot
{
	public class ReelSpinCompleteEventArgs : EventArgs
	{
		public readonly ReelResult Result;
			
		public ReelSpinCompleteEventArgs(ReelResult result)
		{
			Result = result;
		}
	}
}
