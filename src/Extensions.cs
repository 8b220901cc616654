using System.Text;

/// <summary>
/// Helpers the old runtime's class library lacked.
/// </summary>
public static class Extensions
{
    public static void Clear(this StringBuilder builder)
    {
        builder.Length = 0;
    }
}
