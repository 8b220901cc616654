/// <summary>
/// Integer country codes: 0 for the default, 1 for China.
/// </summary>
public static class COUNTRY
{
    public const int Default = 0;
    public const int China = 1;
}
