using System;
using System.Reflection;

/// <summary>
/// Reads enum members' StringValue attributes, both ways.
/// </summary>
public static class StringValueExtensions
{
    /// <summary>
    /// The member's StringValue, or null when the member carries none.
    /// </summary>
    public static string ToStringValue(this Enum value)
    {
        FieldInfo field = value.GetType().GetField(value.ToString());
        if (field == null)
        {
            return null;
        }
        StringValueAttribute attribute = (StringValueAttribute)Attribute.GetCustomAttribute(field, typeof(StringValueAttribute));
        return attribute == null ? null : attribute.Value;
    }

    /// <summary>
    /// The member of T whose StringValue equals value; throws ArgumentException when none does.
    /// </summary>
    public static T ParseEnumByStringValueAttribute<T>(this string value, bool ignoreCase)
    {
        StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
        foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static))
        {
            StringValueAttribute attribute = (StringValueAttribute)Attribute.GetCustomAttribute(field, typeof(StringValueAttribute));
            if (attribute != null && string.Equals(attribute.Value, value, comparison))
            {
                return (T)field.GetValue(null);
            }
        }
        throw new ArgumentException(string.Format("No {0} member has the string value '{1}'", typeof(T).Name, value));
    }
}
