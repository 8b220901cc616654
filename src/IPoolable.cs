/// <summary>
/// Contract for pooled objects, with a single ClearInstance method.
/// </summary>
public interface IPoolable
{
	void ClearInstance();
}
