using System.Collections.Generic;

/// <summary>
/// Data the game loads and keeps: the public SSL certificates it trusts, as raw cert data strings
/// (null until loaded).
/// </summary>
public static class DataManagement
{
    public static List<string> PublicSSLCertData { get; set; }
}
