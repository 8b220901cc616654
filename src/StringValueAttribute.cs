using System;

/// <summary>
/// Gives an enum member a string of its own (a window key, a camera name, a server text...).
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class StringValueAttribute : Attribute
{
    public StringValueAttribute(string value)
    {
        Value = value;
    }

    public string Value { get; private set; }
}
