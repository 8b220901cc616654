/// <summary>
/// The different types of animated states allowed.
/// </summary>
public enum AnimatedType
{
    /// <summary>
    /// Order gives the ordinal values, so reordering changes stored or compared ints.
    /// </summary>
    Hit, PreEval, Eval
}
