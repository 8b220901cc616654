/*
 * A result callback limited to IResult types, plus a callback for Unity visibility.
 */
namespace Facebook.Unity
{
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public delegate void HideUnityDelegate(bool isUnityShown);
}
