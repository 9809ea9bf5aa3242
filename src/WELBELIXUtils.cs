/*
 * Static helpers shared across the game. They find transforms by name and test the runtime
 * platform, and they open web pages in a way that suits each platform. They also read and change
 * the credit balance kept under the "PlayerCredits" preference key, the same key GameGUI writes
 * race rewards to.
 */
using UnityEngine;

public class WELBELIXUtils : MonoBehaviour
{
	public static Transform FindTransform (Transform parent, string name)
	{
		if (parent.name == name)
			return parent;
		
		// GetComponentsInChildren includes the parent itself and skips inactive children, and the
		// first name match found in the returned order wins.
		Transform[] transforms = parent.GetComponentsInChildren<Transform>();
		foreach(Transform child in transforms){
			if (child.name == name)
				return child;
		}
		
		return null;
	}
	
	public static Transform FindTransform_Contains(Transform parent, string name)
	{
		if(parent.name == name) return parent;
		
		Transform[] transforms = parent.GetComponentsInChildren<Transform>();
		foreach(Transform child in transforms){
			// Children match on a substring, while the parent is compared exactly; the parent is
			// also in this array, so a partial match on it is still returned.
			if (child.name.Contains(name))
				return child;
		}
		
		return null;
	}
	
	public static bool HasKeyboard()
	{
		return	Application.platform == RuntimePlatform.OSXPlayer ||
			Application.platform == RuntimePlatform.LinuxPlayer ||
			Application.platform == RuntimePlatform.FlashPlayer ||
			Application.platform == RuntimePlatform.WindowsPlayer ||
			Application.platform == RuntimePlatform.WindowsWebPlayer ||
			Application.platform == RuntimePlatform.OSXEditor ||
			Application.platform == RuntimePlatform.WindowsEditor;
	}


	
	public static bool IsMobile()
	{
		return	
			Application.platform == RuntimePlatform.IPhonePlayer ||
			Application.platform == RuntimePlatform.Android;
	}
	
	public static bool IsMac()
	{
		return	Application.platform == RuntimePlatform.OSXPlayer ||
			Application.platform == RuntimePlatform.OSXEditor;
	}

	public static bool IsStandalone()
	{
		return	Application.platform == RuntimePlatform.OSXPlayer ||
			Application.platform == RuntimePlatform.WindowsPlayer ||
			Application.platform == RuntimePlatform.LinuxPlayer;
	}
	
	public static int GetCredits(){
		return MINEVELPrefs.GetInt("PlayerCredits", 0);
	}
	
	public static bool ReceiveCredits(int amount)
	{
		// Non-positive amounts are only logged, and the balance is still updated.
		if (amount <= 0)
			Debug.LogError ("ReceiveCredits = " + amount);
		
		MINEVELPrefs.SetInt("PlayerCredits", GetCredits() + amount);
		
		return true;
	}
	
	public static bool PayCredits(int amount)
	{
		if (amount <= 0)
			Debug.LogError ("PayCredits = " + amount);
		
		// When the balance is short, nothing changes and false is returned; otherwise the amount
		// is deducted.
		if (GetCredits() < amount)
			return false;
		
		MINEVELPrefs.SetInt("PlayerCredits", GetCredits() - amount);
		return true;
	}
	
	public static void SetCredits(int amount)
	{
		MINEVELPrefs.SetInt("PlayerCredits", amount);
	}
	
	public static void FriendlyOpenURL(string url)
	{
		// On these desktop platforms fullscreen is turned off first, so the opened page can be
		// seen.
		if(Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor ||Application.platform == RuntimePlatform.OSXWebPlayer )
			Screen.fullScreen = false;
		
		
		// Web players open the page through the browser. Android and iPhone open nothing, and
		// every other platform uses Application.OpenURL.
		if(Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer)
		{
			Application.ExternalCall( "window.open", url, url );
			
		}
		else if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			Application.OpenURL(url);
		}
		
		
	}
	
	public static string GetA10URL()
	{
		string sourceURL = Application.absoluteURL;
		
		// Removes the player's source value from the page address before it is escaped into the
		// returned link.
		if (Application.srcValue != string.Empty)
			sourceURL = sourceURL.Replace( Application.srcValue , string.Empty);
		
		return 	"http://www.games-portal.example/?utm_medium=brandedgames_external&utm_campaign=highway_rally&utm_source="+WWW.EscapeURL(sourceURL)+"&utm_content=branding_logo";
	}
}
