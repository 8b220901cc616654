/// <summary>
/// Runs coroutines for objects that may be switched off while the coroutine goes on.
/// </summary>
public class CoroutineRunner : MonoSingleton<CoroutineRunner>
{
}
