/*
 * Pairs a machine name with a Welnetec.V1 ServerData; both are set in the constructor and
 * read-only outside subclasses.
 */
namespace Welnetec.Utilities
{
    using Welnetec.V1;

    public class MachineData
    {
        public MachineData(string name, ServerData serverData)
        {
            Name = name;
            ServerData = serverData;
        }

        public string Name { get; protected set; }
        public ServerData ServerData { get; protected set; }
    }
}
