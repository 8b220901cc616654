namespace Welnetec.Utilities
{
    using UnityEngine;
    using Welnetec.V1;

    /// <summary>
    /// Loads a machine's slot info from Resources, the same file the game plays offline.
    /// </summary>
    public class MachineDataLoader
    {
        private const string DEFAULT_NAME = "zeus";
        private const string DEFAULT_PATH = "Data";

        private static MachineDataLoader _instance;

        public MachineData machineData;

        public static MachineDataLoader Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new MachineDataLoader();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Empty names load the default machine from the default folder.
        /// </summary>
        public void LoadGame(string name, string path)
        {
            name = string.IsNullOrEmpty(name) ? DEFAULT_NAME : name;
            path = string.IsNullOrEmpty(path) ? DEFAULT_PATH : path;
            TextAsset textAsset = Resources.Load<TextAsset>(path + "/" + name);
            NET_GetSlotInfo_S2C slotInfo = JsonUtility.FromJson<NET_GetSlotInfo_S2C>(textAsset.text);
            machineData = new MachineData(name, new ServerData(slotInfo.slot));
            Debug.Log(string.Format("Machine data loaded: {0} ({1} reels, {2} paylines)", name,
                machineData.ServerData.Reels.Count, machineData.ServerData.Paylines.Count));
        }
    }
}
