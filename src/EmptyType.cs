/// <summary>
/// Declares an internal class with no members, visible only within this assembly.
/// </summary>
internal class EmptyType
{
}
