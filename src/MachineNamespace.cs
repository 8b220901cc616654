/// <summary>
/// Represents the namespace for a specifc machine.
/// </summary>
public class MachineNamespace : SocketNamespace
{
    /// <summary>
    /// The machine name is lowercased, so a machine named "Gold" gives "slots/machines/gold".
    /// </summary>
    public MachineNamespace() : base(string.Format("{0}/{1}/{2}", "slots", "machines", AppData.MachineName.ToLower() )) { }
}
