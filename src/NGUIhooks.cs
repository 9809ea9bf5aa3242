/*
 * Drives the in-race HUD, pause menu, finish screen and loading overlay, and keeps on-screen touch
 * button state in public flags. Awake registers the static SP instance, restores the tilt and
 * music checkboxes from saved preferences, and destroys widgets that do not belong on the current
 * platform or build. Start waits two frames, reapplies the tilt setting, then polls until settings
 * are loaded before filling the medal times. Pausing saves the listener volume in orgVolume and
 * sets Time.timeScale to 0, and Continue restores both. The Finished_ methods, the count-up
 * coroutines and the medal display build the finish sequence, and every scene change first shows
 * the loading overlay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NGUIhooks : MonoBehaviour
{
    /// <summary>
    /// Set to this component in Awake and null before that; if several instances wake, the last one
    /// to run Awake wins.
    /// </summary>
    public static NGUIhooks SP = null;

    /// <summary>
    /// Reset to false in every Awake; nothing in this class sets it to true.
    /// </summary>
    public static bool hadBestTimeAndGold = false;

    /// <summary>
    /// The button flags are public so input code can poll them; each OnClick...Button handler sets
    /// one to true and its matching ...Off handler clears it.
    /// </summary>
    public bool buttonPressedReverse = false;
    public bool buttonPressedBoost = false;
    public bool buttonPressedGas = false;
    public bool buttonPressedLeft = false;
    public bool buttonPressedRight = false;

    public UILabel timeLabel;
    public UILabel rewardLabel;

    public Transform centerLabel;
    public Transform textMessage;

    public UILabel driftMessageText;
    public DriftMessageTween driftMessageTween;

    public UILabel pickupMessageText;
    public PickupMessageTween pickupMessageTween;

    public UILabel speedLabel;

    public UILabel creditsLabel;

    public UIFilledSprite nitroBar;
    public UIFilledSprite nitroBarLocked;

    /// <summary>
    /// Holds the listener volume from before the pause so PauseScreenBTN_Continue can restore it;
    /// SoundToggle overwrites it with the music volume or 0.
    /// </summary>
    private float orgVolume = 1.0f;

    public UISprite flamesLeft;
    public UISprite flamesRight;

    public UISprite Locator1;
    public UISprite Locator2;
    public UISprite LocatorGhost;

    public UISprite wrongWay;

    public UIPanel pauseScreen;
    public UIPanel finishScreen;
    public UIPanel JustFinished;
    public UIPanel hudPanel;
    public UIPanel buttonsPanel;

    public UITexture photoTexture;
    public UILabel photoSpeedLabel;
    public UISprite photoFlash;

    public UITexture loadingscreen;
    public UILabel loadingLabel;
    public UITexture loadingLogo;

    public UISprite Finished;
    public UITexture FinishedBG;
    public UISprite FinishedFlags;

    /// RESULT
    public UILabel FinishScreen_Time;
    public UILabel FinishScreen_CreditsEarned;
    public UILabel Label_CreditsNewEarned;

    public UILabel BronzeTime;
    public UILabel SilverTime;
    public UILabel GoldTime;

    public UILabel BronzeTime2;
    public UILabel SilverTime2;
    public UILabel GoldTime2;

    public UISprite bronzeMedal2;
    public UISprite silverMedal2;
    public UISprite goldMedal2;

    public UISprite bronzeMedal;
    public UISprite silverMedal;
    public UISprite goldMedal;

    public Transform[] fireWorksAnchors;
    public Transform fireWorksPrefab;

    public UILabel FinishScreen_TotalCredits;
    public UILabel FinishScreen_BestTime;
    public UISprite FinishScreen_BestTimeIcon;
    public UISprite FinishScreen_MedalSprite;

    public UISprite OptionsSoundOFF;
    public UISprite OptionsTiltOFF;
    public UISprite OptionsMusicOFF;

    public UISprite OptionsSoundON;
    public UISprite OptionsTiltON;
    public UISprite OptionsMusicON;

    public UILabel AchievementText;
    public Transform AchievementTransform;

    public AudioClip ding;
    public AudioClip done;
    public AudioClip clickSound;
    public AudioClip switchSound;
    public AudioClip achievementSound;
    public AudioClip getMedalSound;

    public GameObject bottomLeftButtons;

    public GameObject finishScreen1Next;
    public GameObject finishScreen1Retry;
    public GameObject finishScreen2Garage;
    public GameObject finishScreen2Retry;

    public RenderTexture speedCamRenderTexture;

    public UIButtonKeys quitButtonKeys;
    public UIButtonKeys soundButtonKeys;
    public UIButtonKeys tiltButtonKeys;

    public GameObject continuebutton;

    static bool retina = false;

    public Texture2D WELBELIXIconSmallPhoto;
    public Texture2D WELBELIXIconSmallPhotoMAC;

    /// <summary>
    /// Runs before Start, so every widget is in its initial state before the first frame; any
    /// destroyed widget stays non-null until the frame ends.
    /// </summary>
    void Awake()
    {
        SP = this;
        hadBestTimeAndGold = false;

        UICheckbox checkBox = OptionsTiltOFF.transform.parent.GetComponent<UICheckbox>();
        // Only the exact stored string "true" turns tilt on, so a missing key or any other value
        // means button controls; setting startsChecked as well makes the checkbox open in that
        // state.
        checkBox.isChecked = checkBox.startsChecked = MINEVELPrefs.GetString("tiltControls", "false") == "true";

        UICheckbox checkBoxMusic = OptionsMusicOFF.transform.parent.GetComponent<UICheckbox>();
        checkBoxMusic.isChecked = checkBoxMusic.startsChecked = GameSettings.musicSetting;

        // With tilt saved as on, the bottom-left steering buttons are hidden from the start;
        // ControlsToggleSetTilt repeats this later.
        if (checkBox.startsChecked)
        {
            UISprite[] buttons = bottomLeftButtons.GetComponentsInChildren<UISprite>();
            foreach (UISprite spr in buttons)
            {
                spr.enabled = false;
            }
        }

        // Consoles and any non-phone platform lose the touch controls, the top-left buttons and
        // the tilt checkbox. On phones only the music checkbox goes, and key navigation is rewired
        // so sound moves down to tilt and quit moves up to tilt, closing the gap it leaves.
        if (GameSettings.WELBELIXBuildSettings.IsGameStick() || GameSettings.WELBELIXBuildSettings.IsOuya() || (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android))
        {
            Destroy(transform.FindChild("MobileButtons").gameObject);
            Destroy(transform.FindChild("NewHUD/Anchor_TopLeft/Button_menu").gameObject);
            Destroy(transform.FindChild("NewHUD/Anchor_TopLeft/ChangeCamera").gameObject);
            Destroy(transform.FindChild("NewHUD/Anchor_TopLeft/ResetCar").gameObject);
            Destroy(transform.FindChild("NewHUD/Anchor_TopLeft/Sprite (BG_hud_top_bar_left)").gameObject);
            // Once this destroy takes effect, Unity's null comparison on OptionsTiltOFF returns
            // true, which is what ControlsToggleSetTilt checks before doing anything.
            Destroy(OptionsTiltOFF.transform.parent.gameObject);
        }
        else
        {
            Destroy(OptionsMusicOFF.transform.parent.gameObject);  // Music checkbox
            soundButtonKeys.selectOnDown = tiltButtonKeys;
            quitButtonKeys.selectOnUp = tiltButtonKeys;
        }

        if (!GameSettings.WELBELIXBuildSettings.IsA10WithSPILAPI())
        {
            Destroy(transform.FindChild("FinishScreen/Button_A10").gameObject);
            Destroy(transform.FindChild("NewHUD/Button_A10").gameObject);
        }

        Locator2.enabled = false;
        LocatorGhost.transform.localPosition = new Vector3(-5.0f, -5.0f, 0.0f);
        // The three overlay panels start hidden; MenuButtonClicked, ShowLoadingScreen and
        // Finished_ShowFinish reactivate them.
        pauseScreen.gameObject.SetActive(false);
        finishScreen.gameObject.SetActive(false);
        JustFinished.gameObject.SetActive(false);

        CheckRetina();

        SP.SetSpeed("0 KM/H");
        driftMessageTween = driftMessageText.GetComponent<DriftMessageTween>();

        // The share reward text is cleared on consoles, on non-mobile platforms other than OS X,
        // and once the social reward has been claimed.
        if (GameSettings.WELBELIXBuildSettings.IsGameStick() || GameSettings.WELBELIXBuildSettings.IsOuya() 
            || ((!WELBELIXUtils.IsMobile() && Application.platform != RuntimePlatform.OSXPlayer && Application.platform != RuntimePlatform.OSXEditor)) || MINEVELSocialPlugins.GotSocialReward())
        {
            DisableSocialShareText();
        }

        // && binds tighter than ||, so this reads GameStick || Ouya || (not mobile && not OS X),
        // the same test as above without the reward check.
        if (GameSettings.WELBELIXBuildSettings.IsGameStick() || GameSettings.WELBELIXBuildSettings.IsOuya() || !WELBELIXUtils.IsMobile() && Application.platform != RuntimePlatform.OSXPlayer && Application.platform != RuntimePlatform.OSXEditor)
        {
            Destroy(finishScreen.transform.Find("Facebook").gameObject);
            Destroy(finishScreen.transform.Find("Twitter").gameObject);
        }
        // Starts a timed event under this key; the restart handlers and DelayedLoadMainMenu end it
        // with the same key built the same way.
        MINEVELAnalyticsLayer.TrackTimedEvent("game.levelstarted." + Unlocks.GetCurrentSceneIdentifier());
    }

    public void DisableSocialShareText()
    {
        rewardLabel.text = string.Empty;
    }

    public void SetSocialShareText(string cash)
    {
        // The bracketed hex is an NGUI colour tag, so for cash "50" the label reads "Share and
        // get: $50" with the amount tinted.
        rewardLabel.text = "Share and get: [ffff88]$" + cash;
    }

    /// <summary>
    /// Called every 0.1 s by InvokeRepeating. Random.Range(0, 10) returns 0 to 9, so 2 in 10 calls
    /// spawn a firework, about two a second, at a random anchor; the anchors array must not be
    /// empty.
    /// </summary>
    void SpawnFireWorks()
    {
        if (Random.Range(0, 10) < 2)
        {
            GameObject.Instantiate(fireWorksPrefab, fireWorksAnchors[Random.Range(0, fireWorksAnchors.Length)].position, Quaternion.identity);
        }
    }

    // Use this for initialization
    IEnumerator Start()
    {
        // Waiting two frames lets the destroys made in Awake complete, so the null check in
        // ControlsToggleSetTilt sees a destroyed tilt checkbox.
        yield return 0;
        yield return 0;
        // Runs while Time.timeSinceLevelLoad is still under 3 s, so it does not play the switch
        // sound.
        ControlsToggleSetTilt(MINEVELPrefs.GetString("tiltControls", "false") == "true");

        // Medal times and icons are filled only after DaltavikAPI has loaded its settings. This polls
        // once per frame with no timeout.
        while (!DaltavikAPI.SP.HasLoadedSettings())
        {
            yield return 0;
        }

        TrackData track = Unlocks.GetCurrentTrack();

        BronzeTime2.text = GameGUI.FormatedTimeString(Unlocks.GetTimeFor(track, Unlocks.Medals.Bronze));
        SilverTime2.text = GameGUI.FormatedTimeString(Unlocks.GetTimeFor(track, Unlocks.Medals.Silver));
        GoldTime2.text = GameGUI.FormatedTimeString(Unlocks.GetTimeFor(track, Unlocks.Medals.Gold));    

        // Relies on the enum order Bronze < Silver < Gold: a best of Silver shows the bronze and
        // silver icons and hides gold.
        bronzeMedal2.enabled = Unlocks.GetMedalForLevel(track.ID) >= Unlocks.Medals.Bronze;
        silverMedal2.enabled = Unlocks.GetMedalForLevel(track.ID) >= Unlocks.Medals.Silver;
        goldMedal2.enabled = Unlocks.GetMedalForLevel(track.ID) >= Unlocks.Medals.Gold;
    }

    void CheckRetina()
    {
    }

    public static bool IsRetina()
    {
        return retina;
    }

    /// <summary>
    /// Reports a Twitter button press with the current track identifier and logs a page view;
    /// Facebook below does the same under its own names.
    /// </summary>
    void Twitter()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data["track"] = Unlocks.GetCurrentSceneIdentifier().ToString();
        data["car"] = MainMenuCarSpawner.selectedCarStat.title;
        data["photoSpeed"] = ((int)(Speedlight.flashedSpeed)).ToString();
        MINEVELAnalyticsLayer.TrackEvent("game.social.Game_Finish_Twitter_Pressed", "track", Unlocks.GetCurrentSceneIdentifier().ToString());
        Google.analytics.logPageView("Social/TwitterTry");
    }

    void Facebook()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data["track"] = Unlocks.GetCurrentSceneIdentifier().ToString();
        data["car"] = MainMenuCarSpawner.selectedCarStat.title;
        data["photoSpeed"] = ((int)(Speedlight.flashedSpeed)).ToString();
        MINEVELAnalyticsLayer.TrackEvent("game.social.Game_Finish_FB_Pressed", "track", Unlocks.GetCurrentSceneIdentifier().ToString());
        Google.analytics.logPageView("Social/FacebookTry");
    }

    /// <summary>
    /// Copies the photo render texture into a new RGB texture, paints the small icon into its
    /// bottom-left corner (pixel origin 0,0 in Unity), and returns the PNG bytes. The icon must be
    /// readable and no larger than the photo.
    /// </summary>
    byte[] GetSharePhotoBytes()
    {
        RenderTexture renderTexture = photoTexture.material.mainTexture as RenderTexture;
        // ReadPixels reads from RenderTexture.active, so it is set first; it is not reset
        // afterwards.
        RenderTexture.active = renderTexture;
        Texture2D result = new Texture2D(renderTexture.width, renderTexture.height, TextureFormat.RGB24, false);
        result.ReadPixels(new Rect(0, 0, renderTexture.width, renderTexture.height), 0, 0);

        if (Application.platform == RuntimePlatform.OSXPlayer)
        {
            // This overwrites the field itself, so the OS X icon stays in place for later calls
            // too.
            WELBELIXIconSmallPhoto = WELBELIXIconSmallPhotoMAC;
        }

        Color[] pixels = WELBELIXIconSmallPhoto.GetPixels(0, 0, WELBELIXIconSmallPhoto.width, WELBELIXIconSmallPhoto.height);
        result.SetPixels(0, 0, WELBELIXIconSmallPhoto.width, WELBELIXIconSmallPhoto.height, pixels);
        result.Apply();

        return result.EncodeToPNG();
    }

    public void MenuButtonClicked()
    {
        // The open event is recorded even when the race has finished and the menu then does
        // nothing.
        MINEVELAnalyticsLayer.TrackEvent("game.ingamemenu.Game_Pause_Open", "track", Unlocks.GetCurrentSceneIdentifier());
        if (GameGUI.SP.HaveFinished())
        {
            return;
        }

        // Guarding on timeScale makes a second press while paused a no-op, so orgVolume is not
        // overwritten with the ducked 0.25.
        if (Time.timeScale != 0)
        {
            SoundController.SP.SetPause(true);
            Screen.showCursor = true;
            audio.PlayOneShot(clickSound);

            GameGUI.SP.LockRotation(false);

            pauseScreen.gameObject.SetActive(true);
            pauseScreen.enabled = true;

            if (MainMenuKeyNavigation.HasJoyStick())
            {
                UICamera.selectedObject = continuebutton;
            }

            if (!CarInput.SP.useButtonControls)
            {
                OptionsTiltON.gameObject.SetActive(true);
            }
            
            // A listener that is already muted (volume 0) stays muted while paused; any other
            // volume is ducked to 0.25.
            orgVolume = AudioListener.volume;
            if (orgVolume > 0)
            {
                AudioListener.volume = 0.25f;
            }

            // With timeScale at 0, scaled-time waits such as WaitForSeconds in CountUp and
            // AchievementRoutine stall until Continue sets it back to 1.
            Time.timeScale = 0;
        }
    }

    public void PauseScreenBTN_Continue()
    {
        SoundController.SP.SetPause(false);
        audio.PlayOneShot(clickSound);
        GameGUI.SP.LockRotation(true);
        Time.timeScale = 1;
        pauseScreen.enabled = false;
        pauseScreen.gameObject.SetActive(false);

        // If sound was switched off while paused the volume is 0 and stays muted. If it was
        // switched on, SoundToggle has set orgVolume to the music volume, so that value is
        // restored.
        if (AudioListener.volume != 0.0f)
        {
            AudioListener.volume = orgVolume;
        }

        // The cursor stays visible in the web player.
        if (!Application.isWebPlayer)
        {
            Screen.showCursor = false;
        }
    }

    /// <summary>
    /// Same as PauseScreenBTN_Restart apart from the analytics event name; both end the level timer
    /// and reload the current scene.
    /// </summary>
    void FinishScreenBTN_Restart()
    {
        MINEVELAnalyticsLayer.EndTimedEvent("game.levelstarted." + Unlocks.GetCurrentSceneIdentifier());
        MINEVELAnalyticsLayer.TrackEvent("game.buttonpressed.Finish_Pause_RestartButton", "track", Unlocks.GetCurrentSceneIdentifier());
        audio.PlayOneShot(clickSound);
        ShowLoadingScreen(true);

        Application.LoadLevel(Application.loadedLevel);
    }

    void PauseScreenBTN_Restart()
    {
        MINEVELAnalyticsLayer.EndTimedEvent("game.levelstarted." + Unlocks.GetCurrentSceneIdentifier());
        MINEVELAnalyticsLayer.TrackEvent("game.buttonpressed.Game_Pause_RestartButton", "track", Unlocks.GetCurrentSceneIdentifier());
        audio.PlayOneShot(clickSound);
        ShowLoadingScreen(true);

        Application.LoadLevel(Application.loadedLevel);
    }

    /// <summary>
    /// Unlike restart, quit mutes all audio and loads the menu through a coroutine instead of
    /// directly.
    /// </summary>
    void PauseScreenBTN_Quit()
    {
        audio.PlayOneShot(clickSound);
        AudioListener.volume = 0.0f;
        ShowLoadingScreen(false);
        StartCoroutine(DelayedLoadMainMenu());
    }

    /// <summary>
    /// Yielding once before the synchronous LoadLevel gives the loading overlay a frame to render.
    /// </summary>
    IEnumerator DelayedLoadMainMenu()
    {
        MINEVELAnalyticsLayer.EndTimedEvent("game.levelstarted." + Unlocks.GetCurrentSceneIdentifier());
        yield return 0;
        Application.LoadLevel(1);
    }

    void FinishScreenBTN_TrackSelectNext()
    {
        MINEVELAnalyticsLayer.TrackEvent("game.buttonpressed.Game_Finish_ContinueButton", "track", Unlocks.GetCurrentSceneIdentifier());
        ShowLoadingScreen(false);
        audio.PlayOneShot(clickSound);
        // skipToState is a static field, so it survives the level load.
        MainMenu.skipToState = MainMenu.MainMenuState.selectCar;
        StartCoroutine(DelayedLoadMainMenu());
    }

    /// <summary>
    /// Identical to FinishScreenBTN_TrackSelectNext, including the analytics event name.
    /// </summary>
    void FinishScreenBTN_Garage()
    {
        MINEVELAnalyticsLayer.TrackEvent("game.buttonpressed.Game_Finish_ContinueButton", "track", Unlocks.GetCurrentSceneIdentifier());
        ShowLoadingScreen(false);
        audio.PlayOneShot(clickSound);
        MainMenu.skipToState = MainMenu.MainMenuState.selectCar;
        StartCoroutine(DelayedLoadMainMenu());
    }

    void A10ButtonClicked()
    {
        audio.PlayOneShot(clickSound);
        WELBELIXUtils.FriendlyOpenURL(WELBELIXUtils.GetA10URL());
    }

    public void SetTime(string txt)
    {
        timeLabel.text = txt;
    }

    public void SetSpeed(string txt)
    {
        speedLabel.text = txt;
    }

    public void SetCredits(int credits)
    {
        creditsLabel.text = credits.ToString();
    }

    /// <summary>
    /// Converts a nitro capacity of 1 to 9 into the locked share of the bar. With locked = 9 - max,
    /// 0 gives 0, 1 gives 9 and n &gt; 1 gives 9 + 13n, all out of 223. For example, max 5 gives
    /// locked 4, 9 + 52 = 61 and a fill of about 0.27; max 1 gives locked 8, 113 and about 0.51.
    /// </summary>
    public void SetMaxNitro(int max)
    {
        max = Mathf.Clamp(max, 1, 9);

        max = 9 - max;

        int val = 0;
        if (max == 1)
        {
            val = 9;
        }
        else if (max > 1)
        {
            val = 9 + max * 13;
        }

        nitroBarLocked.fillAmount = val / 223.0f;
    }

    /// <summary>
    /// NGUI treats fillAmount as a 0 to 1 fraction of the sprite.
    /// </summary>
    public void SetNitroBar(float amount)
    {
        nitroBar.fillAmount = amount;
    }

    public void EnableFlames(bool enable)
    {
        if (enable)
        {
            flamesLeft.enabled = true;
            flamesRight.enabled = true;
        }
        else
        {
            flamesLeft.enabled = false;
            flamesRight.enabled = false;
        }
    }

    /// <summary>
    /// Turning sound on sets the listener to the paused level of 0.25 and stores the music volume
    /// in orgVolume, so Continue restores that volume; turning it off zeroes both.
    /// </summary>
    void SoundToggle(bool val)
    {
        audio.PlayOneShot(switchSound);

        orgVolume = val ? GameSettings.MUSIC_VOLUME : 0.0f;

        AudioListener.volume = val ? 0.25f : 0.0f;

        OptionsSoundOFF.enabled = !val;
        OptionsSoundOFF.gameObject.SetActive(!val);
        OptionsSoundON.gameObject.SetActive(val);

        // The music checkbox exists only off phones. Muting sound forces music off, and unmuting
        // turns music back on when the checkbox is unchecked but the saved music setting is on.
        if (Application.platform != RuntimePlatform.IPhonePlayer &&
            Application.platform != RuntimePlatform.Android &&
            OptionsMusicOFF != null)
        {
            UICheckbox checkbox = OptionsMusicOFF.transform.parent.GetComponent<UICheckbox>();

            if (AudioListener.volume <= 0.0f)
            {
                MusicToggle(false);
            }
            else if (!checkbox.isChecked && GameSettings.musicSetting)
            {
                MusicToggle(true);
            }
        }
    }

    void MusicToggle(bool val)
    {
        // While the listener is muted, music is forced to show as off and the method returns
        // early, leaving the saved music setting and the music source untouched.
        if (AudioListener.volume <= 0.0f)
        {
            //Turn everything off, because muting SFX as well...
            UICheckbox checkbox = OptionsMusicOFF.transform.parent.GetComponent<UICheckbox>();
            checkbox.isChecked = false;

            OptionsMusicOFF.enabled = true;
            OptionsMusicOFF.gameObject.SetActive(true);
            OptionsMusicON.gameObject.SetActive(false);
            return;
        }

        OptionsMusicOFF.enabled = !val;
        OptionsMusicOFF.gameObject.SetActive(!val);
        OptionsMusicON.gameObject.SetActive(val);
        audio.PlayOneShot(switchSound);

        // Outside a started race only the sprites change. During a race the setting is stored and
        // the AudioSource on the root object is played or stopped.
        if (GameGUI.SP.raceStarted)  // Only if it's during gameplay.
        {
            GameSettings.musicSetting = val;
            var musicSource = transform.root.GetComponent<AudioSource>();

            if (val)
            {
                musicSource.Play();
            }
            else
            {
                musicSource.Stop();
            }
        }
    }

    /// <summary>
    /// Returns early when the tilt checkbox was destroyed in Awake, so on non-phone builds the
    /// saved tilt preference is never applied.
    /// </summary>
    void ControlsToggleSetTilt(bool val)
    {
        if (OptionsTiltOFF == null)
        {
            return;
        }

        MINEVELAnalyticsLayer.TrackEvent("game.settings.SetTiltControls", "SetTilt", val.ToString());
        // Skips the click sound for calls made in the first 3 s of a level, such as the one from
        // Start.
        if (Time.timeSinceLevelLoad > 3.0f)
        {
            audio.PlayOneShot(switchSound);
        }
        OptionsTiltOFF.enabled = !val;
        OptionsTiltOFF.gameObject.SetActive(!val);
        OptionsTiltON.gameObject.SetActive(val);

        // Tilt and button controls are exclusive: tilt on turns button controls off and hides the
        // bottom-left buttons, and tilt off reverses both.
        CarInput.SP.useButtonControls = !val;

        // Writes the same "true"/"false" strings that Awake and Start compare against.
        MINEVELPrefs.SetString("tiltControls", val ? "true" : "false");

        bottomLeftButtons.SetActive(!val);

        UISprite[] buttons = bottomLeftButtons.GetComponentsInChildren<UISprite>();
        foreach (UISprite spr in buttons)
        {
            spr.enabled = !val;
        }
    }

    public void SetWrongWay(bool enable)
    {
        wrongWay.enabled = enable;
    }

    /// <summary>
    /// Ignored after the finish. Each call instantiates a new copy of the textMessage template
    /// under centerLabel and sets its text; nothing here removes earlier copies.
    /// </summary>
    public void SetCenterText(string txt)
    {
        if (GameGUI.SP.HaveFinished())
        {
            return;
        }

        Transform newMessage = (Transform)GameObject.Instantiate(textMessage, centerLabel.position, centerLabel.rotation);
        newMessage.parent = centerLabel;
        newMessage.GetComponent<UILabel>().text = txt;
    }

    public void Finished_ShowFinish()
    {
        JustFinished.gameObject.SetActive(true);
        JustFinished.enabled = true;
        // A delay of 0 with a 0.1 s repeat keeps spawning fireworks until StopFireWorks cancels
        // the invoke by the same name.
        InvokeRepeating("SpawnFireWorks", 0, 0.1f);

        Finished.enabled = true;
        PopIn(Finished.gameObject);
    }

    public void Finished_ShowFinishBG()
    {
        // Starting at alpha 0 and tweening to white fades the background in over 0.3 s.
        FinishedBG.alpha = 0;
        FinishedBG.enabled = true;
        TweenColor.Begin(FinishedBG.gameObject, 0.3f, Color.white);
    }

    public void Finished_ShowFinishFlags()
    {
        FinishedFlags.enabled = true;
        PopIn(FinishedFlags.gameObject); 
    }

    public void Finished_ShowBestTime()
    {
        FinishScreen_BestTime.enabled = true;
        FinishScreen_BestTimeIcon.enabled = true;
    }

    public void Finished_SetTime(string time)
    {
        FinishScreen_Time.text = time;
        audio.PlayOneShot(done);
    }

    public void StopFireWorks()
    {
        CancelInvoke("SpawnFireWorks");
    }

    /// <summary>
    /// Fills the finish-screen copies of the medal widgets the same way Start fills the HUD copies,
    /// and hides the result medal until Finished_ShowMedal shows it.
    /// </summary>
    public void SetMedalTimes()
    {
        TrackData track = Unlocks.GetCurrentTrack();

        bronzeMedal.enabled = Unlocks.GetMedalForLevel(track.ID) >= Unlocks.Medals.Bronze;
        silverMedal.enabled = Unlocks.GetMedalForLevel(track.ID) >= Unlocks.Medals.Silver;
        goldMedal.enabled = Unlocks.GetMedalForLevel(track.ID) >= Unlocks.Medals.Gold;

        BronzeTime.text = GameGUI.FormatedTimeString(Unlocks.GetTimeFor(track, Unlocks.Medals.Bronze));
        SilverTime.text = GameGUI.FormatedTimeString(Unlocks.GetTimeFor(track, Unlocks.Medals.Silver));
        GoldTime.text = GameGUI.FormatedTimeString(Unlocks.GetTimeFor(track, Unlocks.Medals.Gold));
        FinishScreen_MedalSprite.enabled = false;
    }

    /// <summary>
    /// Returns the enumerator without starting it, so the caller must start or yield it;
    /// Finished_SetTotalCredits starts its own.
    /// </summary>
    public IEnumerator Finished_SetCredits(int credits)
    {
        return CountUp(FinishScreen_CreditsEarned, credits);
    }
    
    public void Finished_SetTotalCredits(int credits)
    {
        StartCoroutine(CountUp(FinishScreen_TotalCredits, credits));
    }

    /// <summary>
    /// Wrapping the count in StartCoroutine lets a caller that yields this wait until the speed
    /// count has finished.
    /// </summary>
    public IEnumerator Finished_SetSpeedScore(float speed)
    {
        yield return StartCoroutine(CountUpSpeedLight(photoSpeedLabel, speed));  
    }

    /// <summary>
    /// Any medal value other than Bronze or Silver gets the gold sprite. The pitch is raised for
    /// silver and gold and never reset here, so later one-shots on this AudioSource keep that
    /// pitch.
    /// </summary>
    public void Finished_ShowMedal(Unlocks.Medals medal, Unlocks.Medals prevMedal)
    {
        FinishScreen_MedalSprite.enabled = true;
        if (medal == Unlocks.Medals.Bronze)
        {
            FinishScreen_MedalSprite.spriteName = "medal_bronze";
        }
        else if (medal == Unlocks.Medals.Silver)
        {
            FinishScreen_MedalSprite.spriteName = "medal_silver";
            audio.pitch = 1.1f;
        }
        else
        {
            FinishScreen_MedalSprite.spriteName = "medal_gold";
            audio.pitch = 1.2f;
        }
        audio.PlayOneShot(getMedalSound);
        PopIn(FinishScreen_MedalSprite.gameObject);

        // The small tier icon pops in only when the new medal beats the previous one: Gold after
        // Silver pops gold, while Gold after Gold pops nothing.
        if (medal == Unlocks.Medals.Bronze && prevMedal < Unlocks.Medals.Bronze)
        {
            PopIn(bronzeMedal.gameObject);
            bronzeMedal.enabled = true;
        }
        else if (medal == Unlocks.Medals.Silver && prevMedal < Unlocks.Medals.Silver)
        {
            PopIn(silverMedal.gameObject);
            silverMedal.enabled = true;
        }
        else if (medal == Unlocks.Medals.Gold && prevMedal < Unlocks.Medals.Gold)
        {
            goldMedal.enabled = true;
            PopIn(goldMedal.gameObject);
        }
        FinishScreen_MedalSprite.enabled = true;
    }

    public void ShowAchievment(string txt)
    {
        audio.PlayOneShot(achievementSound);
        // Stopping and starting by name lets a new achievement cancel the running banner; Unity
        // can stop by name only coroutines that were started by name.
        StopCoroutine("AchievementRoutine");
        StartCoroutine("AchievementRoutine", txt);
    }

    /// <summary>
    /// Slides the banner from y -125 to 0 over 0.5 s, holds it for 3 s of scaled time, then slides
    /// it back.
    /// </summary>
    IEnumerator AchievementRoutine(string text)
    {
        AchievementText.text = text;

        AchievementTransform.localPosition = new Vector3(0.0f, -125, 0.0f);
        TweenPosition tween = TweenPosition.Begin(AchievementTransform.gameObject, 0.5f, Vector3.zero);
        tween.method = UITweener.Method.EaseOut;
        yield return new WaitForSeconds(3.0f);
        tween = TweenPosition.Begin(AchievementTransform.gameObject, 0.5f, new Vector3(0.0f, -125, 0.0f));
        tween.method = UITweener.Method.EaseIn;
    }

    void OnClickLeftButton()
    {
        buttonPressedLeft = true;
    }

    void OnClickLeftButtonOff()
    {
        buttonPressedLeft = false;
    }

    void OnClickRightButton()
    {
        buttonPressedRight = true;
    }

    void OnClickRightButtonOff()
    {
        buttonPressedRight = false;
    }

    void OnClickReverseButton()
    {
        buttonPressedReverse = true;
    }

    void OnClickReverseButtonOff()
    {
        buttonPressedReverse = false;
    }

    void OnClickBoost()
    {
        buttonPressedBoost = true;
    }

    void OnClickBoostOff()
    {
        buttonPressedBoost = false;
    }

    /// <summary>
    /// Reuses the pause panel as the overlay container. "Restarting..." is set only for restarts;
    /// otherwise the label keeps whatever text it already has.
    /// </summary>
    void ShowLoadingScreen(bool restart)
    {
        RenderSettings.fog = false;
        hudPanel.enabled = false;
        if (buttonsPanel != null)
        {
            buttonsPanel.enabled = false;
        }
        
        pauseScreen.gameObject.SetActive(true);
        pauseScreen.enabled = true;

        if (restart)
        {
            loadingLabel.text = "Restarting...";
        }

        loadingLabel.enabled = true;
        loadingscreen.enabled = true;
        loadingLogo.enabled = true;
    }

    void OnClickGasButton()
    {
        buttonPressedGas = true;
    }

    public void ResetCar()
    {
        // The pause panel is also active under the loading overlay, so resets are blocked both
        // while paused and while loading.
        if (!pauseScreen.gameObject.activeInHierarchy)
        {
            PlayerCar.SP.RespawnCar();
            MINEVELAnalyticsLayer.TrackEvent("game.buttonpressed.Game_reset_car_button", "track", Unlocks.GetCurrentSceneIdentifier());
        }
    }

    public void ChangeCamera()
    {
        MINEVELAnalyticsLayer.TrackEvent("game.buttonpressed.Game_reset_camera_button", "track", Unlocks.GetCurrentSceneIdentifier());
        // Passes the opposite of the camera component's enabled state, so each press flips between
        // the two modes.
        CarCamera.SP.SwitchCamera(!CarCamera.SP.enabled);
    }

    void OnClickGasButtonOff()
    {
        buttonPressedGas = false;
    }

    /// <summary>
    /// Records the current scale, collapses the object to zero, and eases back to the recorded
    /// scale over 0.8 s.
    /// </summary>
    void PopIn(GameObject go)
    {
        Vector3 scale = go.transform.localScale;
        go.transform.localScale = Vector3.zero;
        TweenScale tween = TweenScale.Begin(go, 0.8f, scale);
        tween.method = UITweener.Method.EaseOut;
    }

    /// <summary>
    /// Animates a label from its current number up to amount. For "1,000" and 1600, commas are
    /// stripped to give 1000 and a step of 600 / 30 = 20, "+600" is shown, and each 0.03 s tick
    /// adds 20 to 29, capped at amount. If amount is not above the current value the loop is
    /// skipped and the label is simply set.
    /// </summary>
    IEnumerator CountUp(UILabel label, int amount)
    {
        // An empty label counts as 0, so int.Parse has a number to parse.
        if (label.text == string.Empty)
        {
            label.text = "0";
        }

        string value = label.text.Replace(",", string.Empty);
        int curAmount = int.Parse(value);
        // Integer division: a gap under 30 gives a step of 0, and progress then comes only from
        // the random 0 to 9 added each tick.
        int interval = (amount - curAmount) / 30;

        // The "+N" gain appears only when counting up from a non-zero total, and is cleared at the
        // end.
        if (curAmount > 0)
        {
            Label_CreditsNewEarned.text = "+" + (amount - curAmount).ToString("N0");
        }
        
        while (curAmount < amount)
        {
            curAmount += interval + Random.Range(0, 10);
            if (curAmount > amount)
            {
                curAmount = amount;
            }

            label.text = curAmount.ToString("N0");

            // Random.Range(0, 2) returns 0 or 1, so about half the ticks play the ding.
            if (Random.Range(0, 2) == 0)
            {
                audio.PlayOneShot(ding);
            }
            yield return new WaitForSeconds(0.03f);
        }

        label.text = amount.ToString("N0");
        Label_CreditsNewEarned.text = string.Empty;
        audio.PlayOneShot(done);
    }

    /// <summary>
    /// Counts from 0 to the speed. For 250.7 the step is (int)250.7 / 100 = 2, so each tick adds 2
    /// to 11 and the final tick is capped at 250.7.
    /// </summary>
    IEnumerator CountUpSpeedLight(UILabel label, float amount)
    {
        float curAmount = 0.0f;
        int interval = (int)amount/100;

        while (curAmount < amount)
        {
            curAmount += interval + Random.Range(0, 10);
            if (curAmount > amount)
            {
                curAmount = amount;
            }

            // Concatenating the float uses its default formatting, so fractional values can appear
            // during and after the count.
            label.text = curAmount + " KM/H";

            yield return new WaitForSeconds(0.03f);
        }

        label.text = amount + " KM/H";
    }

    /// <summary>
    /// Shows one pair of finish buttons and hides the other, so the two pairs are always in
    /// opposite states.
    /// </summary>
    public void SetFinishButtons(bool unlockedNextLevel)
    {
        unlockedNextLevel = true;

        finishScreen1Next.SetActive(unlockedNextLevel);
        finishScreen1Retry.SetActive(unlockedNextLevel);

        finishScreen2Garage.SetActive(!unlockedNextLevel);
        finishScreen2Retry.SetActive(!unlockedNextLevel);
    }
}
