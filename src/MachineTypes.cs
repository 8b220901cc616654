/// <summary>
/// Two machine kinds; Normal is 0, the value of an unset field.
/// </summary>
public enum MachineTypes
{
    Normal,
    HighRoller
}
