/*
 * Spin button states. AUTO_ACTIVE is value 0, so it is the default, not IDLE.
 */
namespace Assets.Scripts_25
{
	public enum SPIN_BUTTON_STATES
	{
		AUTO_ACTIVE,
		IDLE,
		BONUS_ACTIVE
	}
}
