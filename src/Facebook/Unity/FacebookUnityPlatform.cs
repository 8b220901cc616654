/*
 * Platform kinds. Unknown is 0 and so is the default value.
 */
namespace Facebook.Unity
{
	internal enum FacebookUnityPlatform
	{
		Unknown,
		Android,
		IOS,
		WebGL,
		WebPlayer
	}
}
