// Stand-in for the Unity engine (headless, in memory): SystemInfo of this machine.
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceModel
        {
            get { return "Headless " + RuntimeInformation.OSArchitecture; }
        }

        public static string operatingSystem
        {
            get { return RuntimeInformation.OSDescription; }
        }
    }
}
