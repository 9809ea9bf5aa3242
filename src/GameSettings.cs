using UnityEngine;
public class GameSettings : MonoBehaviour {
	                	
	public static float MUSIC_VOLUME = 0.65f;

	/// <summary>
	/// Loaded from Resources on first access and then cached. If the asset is missing it stays null
	/// and each access retries the load.
	/// </summary>
	public static WELBELIXBuildSettings setCache=null;
	
	
	public static WELBELIXBuildSettings WELBELIXBuildSettings
	{
		get
		{
			if ( setCache == null)
			{
				setCache = (WELBELIXBuildSettings)Resources.Load("WELBELIXBuildSettings", typeof(WELBELIXBuildSettings));
			}
			return setCache;
		}
	}
	
	public static bool reverseMode;
	public static void LoadedLevel()
	{
	
		// Assigning the saved choice runs the setter, which re-applies it to the new scene's music
		// source; the getter would read a muted listener as off and save that.
		musicSetting = MINEVELPrefs.GetString("enableMusic", "true") == "true";
		
		
	}
	public static bool musicSetting
	{
		get
		{
			// A muted listener reads as off whatever the pref says.
			if ( AudioListener.volume <= 0f)
			{
				return false;
			}
			
			return MINEVELPrefs.GetString("enableMusic", "true") == "true";
		}
		set
		{
			MINEVELPrefs.SetString("enableMusic", (value == true ? "true" : "false"));		
		
			// Scenes 0 and 1 play music on "Music"; all other scenes play it on "GamePrefab".
			if ( Application.loadedLevel <= 1 )
			{
				AudioSource sM= GameObject.Find("Music").GetComponent<AudioSource>();
					// turn it off and on
				if ( value )
				{
					sM.Play();
				}
				else
				{
					sM.Stop();
				}
				
			}
			else
			{
				AudioSource sM= GameObject.Find("GamePrefab").GetComponent<AudioSource>();
					// turn it off and on
				if ( value )
				{
					sM.Play();
				}
				else
				{
					sM.Stop();
				}
				
				
				
			}
			
		
		}
		
	}
	
	public static int levelNr
	{
		get
		{
			// Scene index minus one, plus 10 in reverse mode: scene 3 reversed gives 12.
			return Application.loadedLevel - 1 + (reverseMode==true?10:0);
		}
		
	}

	
	public static void Clear()
	{
		

		reverseMode = false;
	
	}
	
	
}
