/// <summary>
/// Explicit values keep the ints stable if members are reordered.
/// </summary>
public enum GaffeType
{
    /// <summary>
    /// Zero is the default value of an unset field.
    /// </summary>
    None = 0,

    /// <summary>
    /// Symbol modification
    /// </summary>
    Symbol = 1,

    /// <summary>
    /// Bonus Logic
    /// </summary>
    Bonus = 2,

    /// <summary>
    /// Animation/Sound Only
    /// </summary>
    Emit = 3,
}
