using System.Collections.Generic;

/// <summary>
/// Turns the slot info's key/value lists back into dictionaries.
/// </summary>
public static class SlotInfoDictionaryExtensions
{
    /// <summary>
    /// A key listed twice keeps its last value.
    /// </summary>
    public static Dictionary<string, string> ConvertToDictionary(this List<NET_SlotInfo_Dictionary_String> list)
    {
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        for (int i = 0; i < list.Count; i++)
        {
            dictionary[list[i].key] = list[i].value;
        }
        return dictionary;
    }
}
