/*
 * Maps each text key to a fixed English template with one {0} slot, to be filled with
 * string.Format.
 */
using System.Collections.Generic;

/// <summary>
/// The game's texts, shipped with the code.
/// </summary>
public static class LanguagePack
{
	public enum Keys
	{
		FB_SHARE_DESCRIPTION,
		FB_INVITE_MESSAGE,
		FB_SEND_GIFT_MESSAGE,
	}

	private static readonly Dictionary<Keys, string> _strings = new Dictionary<Keys, string>
	{
		{ Keys.FB_SHARE_DESCRIPTION, "Come and win big with me in {0}!" },
		{ Keys.FB_INVITE_MESSAGE, "Join me in {0} for free coins and big wins!" },
		{ Keys.FB_SEND_GIFT_MESSAGE, "I sent you {0} free coins. Come and spin!" },
	};

	public static string GetString(Keys key)
	{
		// The indexer throws KeyNotFoundException for a key with no text in the table.
		return _strings[key];
	}
}
