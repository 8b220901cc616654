/*
 * Event data carrying the ID of the reel whose hitch finished.
 */
using System;

namespace Slot
{
	public class HitchCompleteEventArgs : EventArgs
	{
		public readonly int ReelID;
			
		public HitchCompleteEventArgs(int id)
		{
			ReelID = id;
		}
	}
}
