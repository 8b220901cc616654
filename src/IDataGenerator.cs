/// <summary>
/// Builds a T from JSON data passed in as an untyped object.
/// </summary>
public interface IDataGenerator<T>
{
	T Generate(object jsonData);
}
