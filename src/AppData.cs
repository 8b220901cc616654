using UnityEngine;

/// <summary>
/// The running app's own data: its version and the machine being played.
/// </summary>
public static class AppData
{
    public static bool Initialized { get; private set; }

    public static string AppVersion { get; private set; }

    public static string MachineName { get; private set; }

    public static void Initialize()
    {
        AppVersion = Application.version;
        Initialized = true;
    }

    public static void SetMachineName(string machineName)
    {
        MachineName = machineName;
    }
}
