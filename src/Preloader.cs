/*
 * Splash scene that prepares level 1. Mobile devices load level 1 at once. Other platforms fade in
 * logos once level 1 can be streamed and, 3.3 seconds after Start, let Update call
 * KillScene.PrepareLoadLevel(1) a single time. OnGUI shows streaming progress meanwhile.
 */
using UnityEngine;
using System.Collections;

public class Preloader : MonoBehaviour {
	
	public GUIStyle centerStyle;
	public GUIStyle loadedStyle;
	
	bool startingLevel;
	float progress;
	bool loadedSettings;
	
	bool mobilePlatform;
	
	public GUITexture logo1;
	public GUITexture logo2;
	public GUITexture black;
	
	public Texture2D MINEVELBig;
	
	public static bool firstSession = true;
	
	void Awake()
	{
		// The stored value is read before being overwritten with 0, so firstSession stays true
		// only when no earlier value, or 1, is found.
		if(MINEVELPrefs.GetInt("firstSession", 1) != 1) firstSession = false;
		MINEVELPrefs.SetInt("firstSession", 0);
		
		MINEVELPrefs.FixPrefs();
		
		Debug.Log("Preloader");
		
		Time.timeScale = 1;
		
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) 
		{
			mobilePlatform = true;
		}
		
		if(WELBELIXUtils.IsStandalone())
		{
			Camera.main.backgroundColor = new Color(1, 1, 1, 1);
			
			logo1.texture = MINEVELBig;
			// Negative half sizes center the texture on the GUITexture's position.
			logo1.pixelInset = new Rect(-MINEVELBig.width/2, -MINEVELBig.height/2, MINEVELBig.width, MINEVELBig.height);
		}
		
		if(!mobilePlatform)
		{
			logo1.color = new Color(logo1.color.r, logo1.color.g, logo1.color.b, 0);
			logo2.color = new Color(logo1.color.r, logo1.color.g, logo1.color.b, 0);
			
			StartCoroutine(SolvovexLogo());
			
			if(!WELBELIXUtils.IsStandalone()) StartCoroutine(MINEVELLogo());
		}
		else
		{
			black.color = new Color(1, 1, 1, 1);
			
			KillScene.PrepareLoadLevel(1);
			Application.LoadLevel(1);
		}
	}
	
	IEnumerator Start () 
	{
		MINEVELAnalyticsLayer.TrackEvent("game.start");
		
		if(!mobilePlatform)
		{
			yield return new WaitForSeconds(3.3f);
			loadedSettings = true;
		}
	}
	
	IEnumerator SolvovexLogo()
	{
		yield return new WaitForSeconds(0.5f);
		while(!Application.CanStreamedLevelBeLoaded(1))
		{
			yield return 0;
		}
		
		// Alpha rises by frame time, so each fade takes about one second.
		while(logo1.color.a < 1)
		{
			logo1.color = new Color(logo1.color.r, logo1.color.g, logo1.color.b, logo1.color.a + Time.deltaTime);
			yield return 0;
		}
	}
	
	IEnumerator MINEVELLogo()
	{
		yield return new WaitForSeconds(1.75f);
		while(logo2.color.a < 1)
		{
			logo2.color = new Color(logo2.color.r, logo2.color.g, logo2.color.b, logo2.color.a + Time.deltaTime);
			yield return 0;
		}
		
		while(!Application.CanStreamedLevelBeLoaded(1))
		{
			yield return 0;
		}
		
		while(black.color.a < 1)
		{
			black.color = new Color(black.color.r, black.color.g, black.color.b, black.color.a + Time.deltaTime);
			yield return 0;
		}
	}
	
	void Update()
	{
		progress = Application.GetStreamProgressForLevel(1);
		
		// startingLevel makes this hand-off fire only once.
		if(!startingLevel && loadedSettings && Application.CanStreamedLevelBeLoaded(1))
		{
			startingLevel = true;
			KillScene.PrepareLoadLevel(1);
		}
	}
	
	void OnGUI()
	{
		// Flooring hides the label only at full progress, so 0.996 still shows 99%.
		if(Mathf.Floor(progress*100) < 100)
		{
			GUI.color = Color.white;
			string lString = "Loading: " + Mathf.Floor(progress*100) + "%";
			
			GUI.Label(new Rect(Screen.width/2-100, Screen.height - 20 - 10, 200, 20), lString, centerStyle);
		}
	}
}
