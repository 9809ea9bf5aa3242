using UnityEngine;

/// <summary>
/// The build target, kept as an asset in Resources (GameSettings loads it). The shipped asset is the
/// plain desktop build.
/// </summary>
public class WELBELIXBuildSettings : ScriptableObject
{
	public enum Build { Desktop, GameStick, Ouya, Amazon, A10WithSPILAPI, GooglePlay }
	public Build build = Build.Desktop;

	public bool IsGameStick() { return build == Build.GameStick; }
	public bool IsOuya() { return build == Build.Ouya; }
	public bool IsAmazon() { return build == Build.Amazon; }
	public bool IsA10WithSPILAPI() { return build == Build.A10WithSPILAPI; }
	public bool IsGooglePlay() { return build == Build.GooglePlay; }
}
