/// <summary>
/// String keys for machine data: paylines, and asset bundles for visuals, sounds, music and custom
/// prefabs.
/// </summary>
public static class MachineDataKeys
{
	public const string Paylines = "paylines";
	public const string VisualsAssetBundles = "visuals";
	public const string SoundsAssetBundles = "sounds";
	public const string MusicAssetBundles = "music";
	public const string CustomPrefabAssetBundles = "customPrefabs";
}
