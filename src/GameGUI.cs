/*
 * Runs one race from the HUD side. Awake freezes time and sets the singleton, and the Start
 * coroutine waits for input setup before StartRace restores time. StartRace then chains Invoke
 * calls through CountdownStart and RaceStart, which stamps raceStart and starts the intro music.
 * Update turns the shared raceStart and timeBonus into the on-screen clock until Finished stamps
 * submittedTime, saves medal and credits, and runs FinishedRoutine to animate the result screen. A
 * repeating UpdateMap call places the player and ghost markers on the minimap, while other scripts
 * reach this object through SP to add bonuses and report checkpoints.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameGUI : MonoBehaviour
{
	public float boostMax = 48f;
	public float timeBeforeCountdown = 1f;

	/// <summary>
	/// Assigned in Awake, so the most recently woken instance is the one other scripts reach.
	/// </summary>
	public static GameGUI SP;
	private CarCamera carCam;
	public bool raceStarted;
	private bool raceFinished;
	private float raceStart;
	/// <summary>
	/// Seconds taken off the elapsed time in both Update and Finished; it only grows, through
	/// AddTimeBonus.
	/// </summary>
	private float timeBonus;
	/// <summary>
	/// Credits picked up during the race. They are frozen once the race finishes, after which
	/// FinishedRoutine reuses this field as the running total shown on the finish screen.
	/// </summary>
	private int bonusCredits;
	/// <summary>
	/// Update divides it by 100 to fill the nitro bar, so 50 shows a half-full bar.
	/// </summary>
	public float boostLeft;

	#region Sound effects
	public AudioClip checkpointSound;
	public AudioClip cheerSound;
	public AudioSource introSource;
	#endregion

	/// <summary>
	/// Medal returned for this run by Unlocks.SubmitNewTime.
	/// </summary>
	private Unlocks.Medals unlockedMedal;
	/// <summary>
	/// Medal the track held before this run, used to tell a first medal apart and to price the
	/// medal reward.
	/// </summary>
	private Unlocks.Medals previousMedal;

	private float submittedTime;
	/// <summary>
	/// Best time before this run; the code treats -1 as no earlier time.
	/// </summary>
	private float lastBestTime;

	#region Map locator stuff
	private Vector3 Locator1ScreenPos;
	private Vector3 Locator2ScreenPos;
	private Vector3 Locator1WorldPos;
	private Vector3 Locator2WorldPos;	
	private Transform PlayerVehicle;
	private Transform GhostVehicle;
	#endregion

	public AudioClip finishMusic;
	public AudioClip finalMedalSound;

	private string timeString = string.Empty;

	/// <summary>
	/// Starts in the past so the first menu press is never swallowed by the 0.2 second debounce in
	/// Update.
	/// </summary>
	private float lastMenuSwitch = -10f; 

	#region Counting total fps
	/// <summary>
	/// Frame count and time taken in Awake, the baseline for the average FPS computed in RaceStart
	/// and ReportFPS.
	/// </summary>
	private int FPSCounter_frame1 = 0;
	private float FPSCounter_time1 = 0f;
	#endregion
	public float raceTime = 0;
	public int coinsCollected = 0;
	public int nitroCollected = 0;
	public int nitroUsedTouches = 0;
	public float nitroTimeUsed = 0;
	
	void Awake ()
	{
		FPSCounter_frame1 = Time.frameCount;
		FPSCounter_time1 = Time.time;

		SP = this;
		
		string music = MINEVELPrefs.GetString ("gameVolume", "true");
		if (music == "true")
			AudioListener.volume = GameSettings.MUSIC_VOLUME;
		else
			AudioListener.volume = 0f;
		
		carCam = GetComponent<CarCamera>();
		// With the time scale at 0, physics and Invoke timers stall until StartRace sets it back
		// to 1.
		Time.timeScale = 0f;
		timeString = FormatedTimeString(0);


		
		
	}
	
	public void SetCameraStart ()
	{
		if (GameSettings.reverseMode)
		{
			Transform camTransform = transform.parent;
			camTransform.localEulerAngles += new Vector3 (0, 180, 0);
			camTransform.position -= camTransform.forward * 10;
		}
		// Places the camera rig at a fixed point just above and behind the car in the car's local
		// space, pitched down 7.55 degrees along the car's heading.
		transform.parent.position = PlayerCar.SP.transform.TransformPoint (new Vector3 (-.001f, 2.52f, -4.595f));
		transform.parent.localEulerAngles = new Vector3 (7.55f, PlayerCar.SP.transform.localEulerAngles.y, 0);
	}
	
	
	IEnumerator Start()
	{
		PerformanceSettings.Init();
		// Waits one frame at a time until the input script finishes its setup, because starting
		// the race assumes input exists.
		while (!CarInput.SP.didSetup)
			yield return 0;

		Google.analytics.logPageView( (Unlocks.GetCurrentTrack().legacyHighscoreID+1)+"_"+Unlocks.GetCurrentSceneIdentifier() );
			
		// During the tutorial, StartRace is not called here.
		if(!Tutorial.DoingTutorial())
			StartRace();
		
		UISprite Locator1 = NGUIhooks.SP.Locator1;
		UISprite Locator2 = NGUIhooks.SP.Locator2;
		Locator1ScreenPos = Locator1.transform.localPosition;
		Locator2ScreenPos = Locator2.transform.localPosition;
		
		// Two scene markers tie world positions to the screen positions of the two locator
		// sprites. Without them, a 300 by 300 area from the origin is assumed.
		if( GameObject.Find("WorldPosForLocator1") && GameObject.Find("WorldPosForLocator2")  ){
			Locator1WorldPos = GameObject.Find("WorldPosForLocator1").transform.position;
			Locator2WorldPos = GameObject.Find("WorldPosForLocator2").transform.position;	
		}
		else
		{
			Debug.LogWarning("No minimap locators found!"	);
			Locator1WorldPos = new Vector3(0,0,0);
			Locator2WorldPos = new Vector3(300,0,300);
		}
		
		// Must be set before the first UpdateMap call below, which reads it.
		PlayerVehicle = GameObject.FindGameObjectWithTag("Player").transform;
		
		// Integer Random.Range excludes the upper bound, so songNumber is 1 to 7. Intro and loop
		// share it so they always match.
		int songNumber = Random.Range(1,8);
		string loop = "Loop 0"+songNumber;
		string intro = "Intro 0"+songNumber;
		
		transform.parent.audio.clip = (AudioClip)Resources.Load(loop, typeof(AudioClip));
		introSource.clip = (AudioClip)Resources.Load(intro, typeof(AudioClip));
		transform.parent.audio.volume =1.0f;
		
		// The loop clip stays silent until StopIntroSource plays it after the intro.
		transform.parent.audio.Stop();

		GameSettings.LoadedLevel();
		Resources.UnloadUnusedAssets();
		LockRotation(true);
		// Refreshes the minimap every 0.1 seconds instead of every frame.
		InvokeRepeating("UpdateMap", 0f, 0.1f);
	}
	
	public void SetGhostCar (Transform target)
	{
		GhostVehicle = target;
	}
	
	public bool HaveFinished ()
	{
		return raceFinished;
	}
	
	/// <summary>
	/// When locking, the screen orientation changes only if the device reports landscape left or
	/// right; any other reading leaves it as it was. Unlocking returns to auto-rotation.
	/// </summary>
	public void LockRotation (bool lockScreen)
	{
		if (lockScreen)
		{
			#region Landscape only
			if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
				Screen.orientation = ScreenOrientation.LandscapeLeft;
			else if (Input.deviceOrientation == DeviceOrientation.LandscapeRight)
				Screen.orientation = ScreenOrientation.LandscapeRight;
			#endregion
		}
		else
			Screen.orientation = ScreenOrientation.AutoRotation;
	}
	
	void CountdownStart ()
	{
		
		CountdownHUD.SP.CountdownAnimation();
		// RaceStart fires 3 seconds of game time after the countdown animation begins.
		Invoke("RaceStart", 3f);
		
	}
	
	void ReportFPS()
	{
		// Averages over every frame since Awake. Because this runs 30 seconds after RaceStart, the
		// countdown and loading frames are included.
		float myfps = (Time.frameCount-FPSCounter_frame1) / (Time.time-FPSCounter_time1 );
		Dictionary<string, string> ev = new Dictionary<string, string>();
		ev["Track" + (Application.loadedLevel-1) +"AverageOverFirst30Sec"] = ( (int)myfps ).ToString();
		ev["deviceModel"] = SystemInfo.deviceModel.ToString();
		ev["deviceType"] = SystemInfo.deviceType.ToString();
		ev["systemMemorySize"] = SystemInfo.systemMemorySize.ToString();
		ev["graphicsMemorySize"] = SystemInfo.graphicsMemorySize.ToString();
		MINEVELAnalyticsLayer.TrackEvent("quality.performance", ev);
	}
	
	void RaceStart ()
	{
		
		Invoke("ReportFPS", 30f);
		
		float myfps = (Time.frameCount-FPSCounter_frame1) / (Time.time-FPSCounter_time1 );		
		
		// The same since-Awake average, truncated to an int, decides the physics settings at race
		// start.
		PerformanceSettings.AdjustPhysicsBasedOnFPS ( (int) myfps );
		
		Debug.Log(Time.time+" RaceStart myFPS="+myfps + " frame="+Time.frameCount + " avgsmooth="+(1f/Time.smoothDeltaTime) + " avg"+(1f/Time.deltaTime));
		if (GameSettings.musicSetting)
			introSource.Play();
		// Scheduled even when music is off, because StopIntroSource also destroys the intro
		// source, and it plays the loop only if music is on.
		Invoke("StopIntroSource", introSource.clip.length);
		GetComponent<CarCamera>().enabled = true;
		// Zero point for raceTime in Update and for submittedTime in Finished.
		raceStart = Time.time;
		timeBonus = 0;
		bonusCredits = 0;
		raceStarted = true;
		PlayerCar.SP.RaceStarted();
		RecordCar.SP.SetupGhostCar();
		NGUIhooks.SP.SetCredits(bonusCredits);
	}
	
	private void StopIntroSource ()
	{
		if (introSource.isPlaying)
			introSource.Stop();
		
		Destroy(introSource);
		if (GameSettings.musicSetting)
			transform.parent.audio.Play();
	}
	
	public void Finished ()
	{
		
		// A repeated finish call returns here, so the time, medal and credits are submitted only
		// once.
		if (raceFinished)
			return;
		Screen.showCursor = true;
		if (!CarCamera.SP.enabled)
			NGUIhooks.SP.ChangeCamera();
		audio.PlayOneShot(cheerSound);
		
		if(NGUIhooks.SP.buttonsPanel != null)
			NGUIhooks.SP.buttonsPanel.enabled = false;
		NGUIhooks.SP.hudPanel.enabled = false;
		
		NGUIhooks.SP.SetCenterText(string.Empty);
		NGUIhooks.SP.SetMedalTimes();
		
		Car.SP.DidFinish();
		
		raceFinished = true;
		// Example: a start at 10.0 and a finish at 95.5 with 3 seconds of bonus give 82.5.
		submittedTime = Time.time - raceStart - timeBonus;
		
		TrackData track = Unlocks.GetCurrentTrack();
		
		// Read before SubmitNewTime so that the comparisons below and in FinishedRoutine see the
		// earlier best and medal.
		lastBestTime = Unlocks.GetBestTimeForLevel(track);	
		previousMedal = Unlocks.GetMedalForLevel (track.ID);
		unlockedMedal = Unlocks.SubmitNewTime(track.ID, submittedTime);
		
		
		// True only when this run earns the track's first medal.
		MainMenu.viewNextTrack = (previousMedal == Unlocks.Medals.none && unlockedMedal >= Unlocks.Medals.Bronze);
		
		// -1 counts as beaten. Reading the medal again after submitting means the flag is set when
		// a new best time comes with a Gold medal.
		if (lastBestTime == -1 || lastBestTime > submittedTime)
		{
			if(Unlocks.GetMedalForLevel(track.ID) == Unlocks.Medals.Gold )
				NGUIhooks.hadBestTimeAndGold = true;
		}

		
		// A coroutine runs synchronously up to its first yield, so the credits are already saved
		// when the analytics code below runs.
		StartCoroutine( FinishedRoutine() );
		
		Dictionary<string, string> ev = new Dictionary<string, string>();
		ev["track"] = Unlocks.GetCurrentSceneIdentifier();
		ev["time"] = submittedTime.ToString ();
		ev["car"] = MainMenuCarSpawner.selectedCarStat.title;
		ev["medal"] = unlockedMedal.ToString();
		ev["car_nitro"] = MainMenuCarSpawner.selectedCarStat.minNitro.ToString();
		ev["car_speed"] = MainMenuCarSpawner.selectedCarStat.minTopspeed.ToString();
		ev["car_acceleration"] = MainMenuCarSpawner.selectedCarStat.minAccel.ToString();
		ev["car_handling"] = MainMenuCarSpawner.selectedCarStat.minHandling.ToString();
		ev["credits_AirDriftPickup"] = bonusCredits.ToString();

		Debug.Log (MINEVELSocialPlugins.GotSocialReward () + "  AND FBFINISH " + MINEVELSocialPlugins.SP.CREDITSREWARD_SOCIAL);
		if (OuyaInput.SP != null)
			NGUIhooks.SP.DisableSocialShareText();
		else if (WELBELIXUtils.IsStandalone()){
			if (MINEVELSocialPlugins.GotSocialReward()){			
				NGUIhooks.SP.DisableSocialShareText();
			}
		}
		else if (MINEVELSocialPlugins.GotSocialReward() && MINEVELSocialPlugins.SP.CREDITSREWARD_SOCIAL > 0)
		{
			MINEVELSocialPlugins.SP.CREDITSREWARD_SOCIAL = (int)Speedlight.flashedSpeed;
			NGUIhooks.SP.SetSocialShareText(MINEVELSocialPlugins.SP.CREDITSREWARD_SOCIAL.ToString("N0"));
		}
		
		Debug.Log (NGUIhooks.SP.rewardLabel.text);
		MINEVELAnalyticsLayer.TrackEvent("game.level.finish", ev);
		EndGameStats(); 

	}
	
	IEnumerator FinishedRoutine()
	{
		TrackData track = Unlocks.GetCurrentTrack();
		
		bool canDoNextLevel = false;
		// The next track is offered when this track now holds any medal and its ID is below the
		// last available index.
		if (Unlocks.GetMedalForLevel(track.ID) != Unlocks.Medals.none && track.ID < Unlocks.GetTotalAvailableTracks() - 1)
			canDoNextLevel = true;
		
		transform.parent.audio.Stop();
		
		// Reward is pickups plus the flashed speed plus the medal credits. Example: 50 + 120 + 200
		// adds 370 to the stored balance.
		int newCredits = bonusCredits;
		newCredits += (int)Speedlight.flashedSpeed;
		int earnedMedalCredits=0;
		
		if (unlockedMedal != Unlocks.Medals.none)
		{				
			earnedMedalCredits+= Unlocks.GetTotalCreditsForMEdalAndLevel(track.ID, unlockedMedal, previousMedal);
		}
		
		newCredits+=earnedMedalCredits;
		
		Debug.Log ("EARNED MEDAL CREDS ="+earnedMedalCredits);
		
		int playerCredits = MINEVELPrefs.GetInt("PlayerCredits", 0);
		playerCredits+=newCredits;

		
		// Saved before any animation, so leaving the finish screen early still keeps the reward.
		MINEVELPrefs.SetInt("PlayerCredits", playerCredits);
		
		NGUIhooks.SP.Finished_ShowFinishBG();
		yield return new WaitForSeconds(0.2f);
		NGUIhooks.SP.Finished_ShowFinish();
		yield return new WaitForSeconds(0.7f);
		NGUIhooks.SP.Finished_ShowFinishFlags();
		yield return new WaitForSeconds(1.5f);
		
		NGUIhooks.SP.StopFireWorks();
		
		NGUIhooks.SP.finishScreen.gameObject.SetActive(true);
		NGUIhooks.SP.finishScreen.enabled = true;
		NGUIhooks.SP.SetFinishButtons(canDoNextLevel);
		
		// Waits one frame after the finish screen is enabled before hiding the JustFinished
		// element.
		yield return 0;
		
		NGUIhooks.SP.JustFinished.enabled = false;
		
		AudioSource source = transform.parent.audio;
		if(source.isPlaying)
			source.Stop();
		
		if (GameSettings.musicSetting){
			source.clip = finishMusic;
			source.Play();
		}
		
		yield return new WaitForSeconds(0.2f);		
		
		NGUIhooks.SP.Finished_SetTime(FormatedTimeString(submittedTime));
		
		yield return new WaitForSeconds(0.8f);		
		// Each Finished_SetCredits call is awaited, so the counting animations play one after
		// another.
		yield return StartCoroutine(NGUIhooks.SP.Finished_SetCredits(bonusCredits));
		yield return new WaitForSeconds(0.8f);
		
		// The display total now includes the speed score; with the numbers above it goes from 50
		// to 170.
		bonusCredits += (int)Speedlight.flashedSpeed;		
		StartCoroutine (NGUIhooks.SP.Finished_SetSpeedScore((int)Speedlight.flashedSpeed));		
		yield return StartCoroutine(NGUIhooks.SP.Finished_SetCredits(bonusCredits));
		yield return new WaitForSeconds(0.8f);
		
		// Same rule as in Finished: -1 means there was no earlier time, so any finish counts as a
		// best.
		if (lastBestTime > submittedTime || lastBestTime == -1f)
		{
			yield return new WaitForSeconds(0.8f);
			NGUIhooks.SP.Finished_ShowBestTime();
		}	
		
		// Medals are revealed cumulatively, so Gold shows Bronze, then Silver, then Gold at 0.7
		// seconds each, and the final sound plays only for the medal reached.
		if (unlockedMedal != Unlocks.Medals.none)
		{				
			if (unlockedMedal >= Unlocks.Medals.Bronze)
			{
				NGUIhooks.SP.Finished_ShowMedal(Unlocks.Medals.Bronze, previousMedal); 
				yield return new WaitForSeconds(0.7f);
			
				if (unlockedMedal == Unlocks.Medals.Bronze)
				{
					audio.pitch = 1.0f;
					audio.PlayOneShot (finalMedalSound);
				}
			}
			
			if (unlockedMedal >= Unlocks.Medals.Silver)
			{			
				NGUIhooks.SP.Finished_ShowMedal(Unlocks.Medals.Silver, previousMedal); 
				yield return new WaitForSeconds(0.7f); 
				
				if (unlockedMedal == Unlocks.Medals.Silver)
				{
					audio.pitch = 1.0f;
					audio.PlayOneShot (finalMedalSound);
				}
				
			}
			
			if (unlockedMedal >= Unlocks.Medals.Gold)
			{
				NGUIhooks.SP.Finished_ShowMedal(Unlocks.Medals.Gold, previousMedal); 
				yield return new WaitForSeconds(0.7f);
				
				if (unlockedMedal == Unlocks.Medals.Gold)
				{
					audio.pitch = 1.0f;
					audio.PlayOneShot (finalMedalSound);
				}
			}
			
			// After this addition the display total equals newCredits, which was already saved
			// (370 in the example).
			bonusCredits+=earnedMedalCredits;
			
			yield return StartCoroutine(NGUIhooks.SP.Finished_SetCredits(bonusCredits));
			yield return new WaitForSeconds(0.8f);
		}
		
		// playerCredits already includes this run's reward.
		NGUIhooks.SP.Finished_SetTotalCredits(playerCredits);
		yield return new WaitForSeconds(0.8f);
		
		yield return new WaitForSeconds(2f);
		MINEVELChartboost.PollChartBoost ( MINEVELChartboost.ChartBoostLocation.FinishScreen );
		
	}
		
	public void StartRace ()
	{
		if (!Application.isWebPlayer)
			Screen.showCursor = false;
		
		Tutorial.HasFinishedTutorial();
		
		string music = MINEVELPrefs.GetString ("gameVolume", "true");
		if (music == "true")
			AudioListener.volume = GameSettings.MUSIC_VOLUME;
		else
			AudioListener.volume = 0f;
		
		Time.timeScale = 1;
		Invoke("CountdownStart", timeBeforeCountdown);
	}
	
	private void StartReplay ()
	{
		carCam.enabled = true;
		PlayerCar.SP.PlayRecord();
	}
	
	void Update ()
	{
		if (!raceStarted)
		{
			// Only before the start, the M key turns off terrain reset in the crash controller.
			if (Input.GetKeyDown(KeyCode.M))
				CrashController.SP.disableTerrainReset = true;
		}
		else if (raceStarted && !raceFinished)
		{
			// Once raceFinished is set, this stops updating, so the HUD keeps the final time.
			raceTime = Time.time - raceStart - timeBonus;
			timeString = FormatedTimeString (raceTime);
		}
		
		NGUIhooks.SP.SetTime(timeString);
		NGUIhooks.SP.SetNitroBar(boostLeft * (1 / 100f));
		
		// Real time is used because pausing sets the time scale to 0, which stops Time.time.
		if( lastMenuSwitch < Time.realtimeSinceStartup - 0.2f)
		{
			if(  (OuyaInput.SP == null && (Input.GetButtonDown ("JoyStickStartButton") || Input.GetKeyDown(KeyCode.Escape) || OuyaInput.SP.buttonXPressed) )  ||
			    (OuyaInput.SP != null && ( OuyaExampleCommon.GetButton(OuyaSDK.KeyEnum.BUTTON_START,OuyaExampleCommon.Player) || OuyaExampleCommon.GetButton(OuyaSDK.KeyEnum.BUTTON_O,OuyaExampleCommon.Player) || OuyaExampleCommon.GetButton(OuyaSDK.KeyEnum.BUTTON_U,OuyaExampleCommon.Player) || OuyaExampleCommon.GetButton(OuyaSDK.KeyEnum.BUTTON_L1,OuyaExampleCommon.Player) ))
			    
			    ){
				lastMenuSwitch = Time.realtimeSinceStartup;
				Debug.Log ( Input.GetButtonDown ("JoyStickStartButton")+" and "+Input.GetKeyDown(KeyCode.Escape) +" and "+ OuyaInput.SP.buttonXPressed);
				
				// A nonzero time scale means the race is running, so the press opens the menu;
				// otherwise it resumes.
				if (Time.timeScale != 0f)
					NGUIhooks.SP.MenuButtonClicked ();
				else
					NGUIhooks.SP.PauseScreenBTN_Continue ();
			}
		}
		
	}
	
	private void UpdateMap()
	{
		
		SetMapLocator(PlayerVehicle, NGUIhooks.SP.Locator1);
		if (GhostVehicle != null)		
			SetMapLocator(GhostVehicle, NGUIhooks.SP.LocatorGhost);
		
	}
	
	/// <summary>
	/// Maps world x and z linearly onto screen x and y between the two reference points, so they
	/// must differ in both x and z. Example with the fallback area: a car at x 150, z 75 gives 0.5
	/// and 0.25 of the way from locator 1 to locator 2 on screen.
	/// </summary>
	private void SetMapLocator(Transform targetVehicle, UISprite sprite)
	{		
		Vector3 targetPos = targetVehicle.position - Locator1WorldPos;
		Vector3 worldHeading = Locator2WorldPos - Locator1WorldPos;
		Vector3 mapHeading = Locator2ScreenPos - Locator1ScreenPos;
		
		float xPercent = targetPos.x / worldHeading.x;
		float yPercent = targetPos.z / worldHeading.z;
		
		sprite.transform.localPosition = new Vector3(Locator1ScreenPos.x + (xPercent * mapHeading.x) , Locator1ScreenPos.y + (yPercent * mapHeading.y), Locator1ScreenPos.z);
	}
	
	public void PassedCheckpoint (bool aheadOfGhost, float timeDiff)
	{
		string color = aheadOfGhost ? "[00FF00]" : "[FF0000]";
		// A positive difference shows as minus and a negative one as plus. For example, 1.234
		// gives "-1.23" and -0.5 gives "+0.50"; a zero difference shows no number.
		string timeDifferenceString = (timeDiff > 0) ? "-"+timeDiff.ToString("N2") : "+"+Mathf.Abs(timeDiff).ToString("N2");
		
		if (timeDiff == 0)
			timeDifferenceString = string.Empty;
		NGUIhooks.SP.SetCenterText(timeString+"\n" + color + timeDifferenceString);
		audio.PlayOneShot(checkpointSound);
	}
	
	/// <summary>
	/// Example: 75.456 gives ms 45, s 15 and m 1, so "01:15.45". Minutes are not capped at 59.
	/// </summary>
	public static string FormatedTimeString (float time)
	{
		int ms = (int)((time % 1) * 100);
		int totalseconds = (int)time;
		int s = totalseconds % 60;
		int m = totalseconds / 60;
		
		return NumberLength(m) + ":" + NumberLength(s) + "." + NumberLength(ms);
	}
	
	
	public static string NumberLength (int num)
	{
		// Pads to two digits. Zero and negative numbers both give "00", and values of 100 or more
		// print in full.
		return num <= 0 ? "00" : (num < 10 ? "0" + num : num.ToString());
	}
	
	public void AddTimeBonus (float seconds)
	{
		timeBonus += seconds;
	}
	
	public void AddCreditsBonus (int credits)
	{
		// Pickups after the finish are ignored, so the totals priced in FinishedRoutine stay
		// fixed.
		if (HaveFinished())
			return;
		bonusCredits += credits;
		NGUIhooks.SP.SetCredits(bonusCredits);
	}
	
	void OnDestroy ()
	{
		
		// Checked because the parent or its audio source may already be gone during teardown.
		if (transform.parent != null && transform.parent.audio != null)
			transform.parent.audio.Stop();
	}

	/// <summary>
	/// Sends two analytics events, one for coins and one for nitro, each tagged with the scene
	/// identifier.
	/// </summary>
	void EndGameStats ()
	{
		Dictionary<string, string> ev = new Dictionary<string, string>();
		ev["track"] = Unlocks.GetCurrentSceneIdentifier();
		ev["totalCoinsCollected"] = coinsCollected.ToString();
		MINEVELAnalyticsLayer.TrackEvent("game.get.item.coins", ev);
		
		ev = new Dictionary<string, string>();
		ev["track"] = Unlocks.GetCurrentSceneIdentifier();
		ev["nitroTimeUsed"] = nitroTimeUsed.ToString();
		ev["nitroCollected"] = nitroCollected.ToString();
		MINEVELAnalyticsLayer.TrackEvent("game.get.item.nitro", ev);
	}
}
