namespace Slot
{
	/// <summary>
	/// The backing behind a sticky symbol; it plays the symbol's animation state along with it.
	/// </summary>
	public class ReelBacking
	{
		public Symbol.AnimationType Animation { get; private set; }

		public void PlayAnimations(Symbol.AnimationType animation)
		{
			Animation = animation;
		}
	}
}
