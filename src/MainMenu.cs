/*
 * Drives the game's main menu: it switches between menu screens and popups, rotates the background
 * images, sets the price ribbons on the credit packs, and reports overall game progress to
 * analytics. Awake runs first. It applies the cheat flags, picks a random background, resets audio
 * and settings, and enters the screen held in skipToState. It can also start the tutorial and
 * price the packs. Start then waits until DaltavikAPI.SP has loaded its settings before it
 * prepares cars and tracks. Screen and popup changes go through coroutines that pause for
 * newScreenDelayFeedbackTime. They end the old analytics timed event, start the new one and log a
 * page view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using P31RestKit;



public partial class MainMenu : MonoBehaviour
{
    /// <summary>
    /// Pause in seconds that screen switches, popup switches and page overrides wait before they
    /// take effect.
    /// </summary>
    const float newScreenDelayFeedbackTime = 0.1f;
	const int welcomeBackCreditsBonus = 250;
    const int amountOfPromos = 6;
	public static bool CHEATCREDITS_AND_SPECIAL_CAR = false;
	public static bool UNLOCK_ALL = false;

    /// <summary>
    /// Set to this instance in Awake, so it points to the last MainMenu that ran Awake.
    /// </summary>
    public static MainMenu SP;

    private void OnEnable()
    {
    }

    private void OnDisable()
    {

    }

    void Awake()
    {
        SP = this;

        // Once UNLOCK_ALL is true it stays true. Otherwise it becomes true only when the
        // "Cheat_AllTracks" pref is 1.
        UNLOCK_ALL = (UNLOCK_ALL == true) ? true : (PlayerPrefs.GetInt("Cheat_AllTracks", 0) == 1);
        if (CHEATCREDITS_AND_SPECIAL_CAR == true)
        {
            // Tops the balance up to 900000 rather than adding a fixed sum. For example, with
            // 100000 credits it adds 800000, and with 950000 it adds nothing.
            int addamount = 900000 - WELBELIXUtils.GetCredits();
            if (addamount > 0) WELBELIXUtils.ReceiveCredits(addamount);
        }

		Screen.orientation = ScreenOrientation.AutoRotation;
        // The integer Random.Range excludes its upper bound, so this picks background 1 to 7. Both
        // planes then share the same texture, so no fade is visible at start.
        currentBG = Random.Range(1, 8);
        bgImagePlane2.renderer.material.mainTexture = (Texture2D)Resources.Load("MainMenuScreens/" + currentBG, typeof(Texture2D));
        bgImagePlane.renderer.material.mainTexture = bgImagePlane2.renderer.material.mainTexture;

        Time.timeScale = 1;
        // Any "gameVolume" value other than "true" mutes the listener. Otherwise the volume is
        // GameSettings.MUSIC_VOLUME.
        AudioListener.volume = (MINEVELPrefs.GetString("gameVolume", "true") == "true") ? GameSettings.MUSIC_VOLUME : 0;
        GameSettings.Clear();

        useGUILayout = false;

        // skipToState is used once and then reset to main, so a later Awake opens the main screen
        // unless another caller sets it again.
        SwitchState(skipToState);
        skipToState = MainMenuState.main;

        isChallengesEnabled = false;
        GameSettings.LoadedLevel();
        // The tutorial starts only when it is neither finished nor already running. The welcome
        // popup opens only when no joystick is found.
        if (!Tutorial.HasFinishedTutorial() && !Tutorial.DoingTutorial())
        {
            Tutorial.StartTut();
            if(!MainMenuKeyNavigation.HasJoyStick()) SwitchPopupState(PopupState.welcome);
        }
        SetupIAPPrices();
        CheckLastPlay();
    }

    public void SetupIAPPrices()
    {
        // Prices packs 1 to 5 against pack 0, so Unlocks.IAPcredits, Unlocks.IAPprices and
        // buyCredits_ribbon each need at least six entries. Slot 0 of buyCredits_ribbon is not set
        // here.
        CalculateIAPRibbons(1);
        CalculateIAPRibbons(2);
        CalculateIAPRibbons(3);
        CalculateIAPRibbons(4);
        CalculateIAPRibbons(5);
    }

    /// <summary>
    /// Turns a pack's saving against pack 0 into a percentage, rounded to a multiple of 5 and
    /// clamped to 5..95, then loads the texture named by that number plus "ribbon". For example, if
    /// the pack gives 10 times the credits for 5 times the price, then (1 − 5/10) × 20 = 10, which
    /// gives 50 and loads "50ribbon".
    /// </summary>
    private void CalculateIAPRibbons(int compareNR)
    {
        float creditsRatio = (float)Unlocks.IAPcredits[compareNR] / (float)Unlocks.IAPcredits[0];
        float priceRatio = (int)(Unlocks.IAPprices[compareNR] / Unlocks.IAPprices[0]);
        int Percentage = (int)Mathf.Round((1 - priceRatio / creditsRatio) * 20) * 5;
        Percentage = Mathf.Clamp(Percentage, 5, 95);
        buyCredits_ribbon[compareNR] = Resources.Load(Percentage + "ribbon", typeof(Texture2D)) as Texture2D;
    }

    public void PlayBuySound()
    {
        audio.PlayOneShot(buySound);
    }

    void gcPlayerLoaded()
    {
    }

    /// <summary>
    /// Saves the name first, then updates the number plates only if a MainMenuCarSpawner instance
    /// exists.
    /// </summary>
    public static void SetPlayerName(string pname)
    {
        MINEVELPrefs.SetString("playerName", pname);
		if (MainMenuCarSpawner.SP != null)
			MainMenuCarSpawner.SP.SetNumberPlates(pname);
    }

    /// <summary>
    /// Runs after Awake. It yields one frame at a time until DaltavikAPI.SP reports loaded
    /// settings, because cars and tracks are prepared from those settings.
    /// </summary>
    IEnumerator Start()
    {
        RecalculateGameProgress();
        PerformanceSettings.Init();
        while (!DaltavikAPI.SP.HasLoadedSettings())
        {
            yield return 0;
        }
        DaltavikAPI.SP.PrepareCarsMainMenu();
        DaltavikAPI.SP.PrepareTracksMainMenu();
        MINEVELChartboost.PollChartBoost(MINEVELChartboost.ChartBoostLocation.MainMenu);
    }

    /// <summary>
    /// Sets overrideGoToPage only after the feedback delay. Until then it keeps its earlier value,
    /// which starts at -1.
    /// </summary>
    IEnumerator DelayedOverridePage(int page)
    {
        Debug.Log(Time.frameCount + " we bewegen met DelayedOverridePage van GUIknoppen");
        yield return new WaitForSeconds(newScreenDelayFeedbackTime);
        overrideGoToPage = page;
    }
    public void SwitchState(MainMenuState news)
    {
        StartCoroutine(delayedSwitchState(news));
    }
    /// <summary>
    /// The old screen's timed event ends at once. A switch to loadingScreen skips the delay and
    /// starts no new timed event. For other screens, menuState changes only after the delay, so
    /// code that reads it in the meantime still sees the old screen.
    /// </summary>
    IEnumerator delayedSwitchState(MainMenuState news)
    {
        MINEVELAnalyticsLayer.EndTimedEvent("game.menuscreentime." + menuState);
        if (news != MainMenuState.loadingScreen)
        {
            yield return new WaitForSeconds(newScreenDelayFeedbackTime);
            MINEVELAnalyticsLayer.TrackTimedEvent("game.menuscreentime." + news);
        }
        menuState = news;
        // Entering main recomputes gameProgress, which can send progress events.
        if (menuState == MainMenuState.main)
        {
            RecalculateGameProgress();
        }
        // The car camera faces yaw 0 on the car select screen and yaw 180 on every other screen.
        // Its x and z angles are kept.
        if (news == MainMenuState.selectCar)
            carCamera.transform.localEulerAngles = new Vector3(carCamera.transform.localEulerAngles.x, 0, carCamera.transform.localEulerAngles.z);
        else
            carCamera.transform.localEulerAngles = new Vector3(carCamera.transform.localEulerAngles.x, 180, carCamera.transform.localEulerAngles.z);
        carSelectCircle.enabled = false;
        bool showBackgrounds = (news != MainMenuState.selectCar);
        // All three background renderers are toggled only when bgDotted and its renderer exist.
        // The two image planes are not checked separately.
        if(bgDotted != null && bgDotted.renderer != null)
        {
            bgDotted.renderer.enabled = showBackgrounds;
            bgImagePlane2.renderer.enabled = showBackgrounds;
            bgImagePlane.renderer.enabled = showBackgrounds;
        }

        ResetScroller();
        if (news == MainMenuState.selectCar)
        {
            MINEVELAnalyticsLayer.TrackEvent("game.menu.Scene_Cars_menu");
        }
        else if (news == MainMenuState.selectTrack)
        {
            MINEVELAnalyticsLayer.TrackEvent("game.menu.Scene_Track_menu");
        }
        else if (news == MainMenuState.main)
        {
            MINEVELAnalyticsLayer.TrackEvent("game.menu.Scene_Main_menu");
        }

        Google.analytics.logPageView(news.ToString());
        // Any screen switch clears the popup state, so a popup never carries over to the new
        // screen.
        popupState = PopupState.none;

        MainMenuKeyNavigation.SP.CloseCurrentScreen();
    }
    public void SwitchPopupState(PopupState news)
    {
        StartCoroutine(delayedSwitchPopupState(news));
    }
    IEnumerator delayedSwitchPopupState(PopupState news)
    {
        // The store events are tracked before the delay. Going from buycredits to buycredits logs
        // both "entered" and "closed".
        if(news == PopupState.buycredits) 
            MINEVELAnalyticsLayer.TrackEvent("bussiness.store.entered");
        
        if(popupState == PopupState.buycredits) 
            MINEVELAnalyticsLayer.TrackEvent("bussiness.store.closed");
        
        yield return new WaitForSeconds(newScreenDelayFeedbackTime);

        // The popup timed event started further down names the popup twice, so the old popup's
        // event ends under the same name.
        if (popupState != PopupState.none) 
            MINEVELAnalyticsLayer.EndTimedEvent("game.popup.Time_Main_Popup_" + popupState + "_" + popupState);
        
        popupState = news;

        // The page view path is the screen name alone, or "screen/popup" while a popup is open.
        if (popupState == PopupState.none)
        {
            Google.analytics.logPageView(menuState.ToString());
        }
        else
        {
            Google.analytics.logPageView(menuState.ToString() + "/" + popupState.ToString());
            MINEVELAnalyticsLayer.TrackTimedEvent("game.popup.Time_Main_Popup_" + news + "_" + popupState);
        }
        MainMenuKeyNavigation.SP.CloseCurrentScreen();
        // Opening the welcome popup puts key navigation focus on its continue button.
        if (news == PopupState.welcome) MainMenuKeyNavigation.SP.selectedButton = NavButtons.MainWelcomeContinue;
    }



    public Camera carCamera;
    bool bgFadeOut = false;
    int currentBG = 0;
    float checkTime = 0;
    /// <summary>
    /// Each time more than fadeTime seconds have passed, this loads the next of backgrounds 1 to 7
    /// into bgImagePlane2 and sets bgFadeOut. While bgFadeOut stays true no new image loads, but
    /// checkTime still moves forward.
    /// </summary>
    void ChangeBackground()
    {
        if (Time.time - checkTime > fadeTime)
        {
            if (bgFadeOut == false)
            {
                // A currentBG below 1 means no background was chosen yet, so a random start from 1
                // to 7 is picked before the step. The step wraps: 7 becomes 8 and then 1.
                bool firstRun = currentBG < 1;
                if (firstRun)
                    currentBG = 1 + Random.Range(0, 7);
                currentBG++;
                if (currentBG > 7) currentBG = 1;
                bgImagePlane2.renderer.material.mainTexture = (Texture2D)Resources.Load("MainMenuScreens/" + currentBG, typeof(Texture2D));
                bgFadeOut = true;
            }

            checkTime = Time.time;
        }
    }

    public Renderer blackPixPlane;
    public Renderer blackPixPlane2;
    public Renderer carSelectCircle;
    public Texture2D blackPixel;
    public Transform bgImagePlane;
    public Transform bgImagePlane2;
    public Transform bgDotted;


    public Texture2D logo;
    public Texture2D continueButton;
    public Texture2D continueButtonPressed;
    public Texture2D continueButtonSelected;

    public Texture2D iconBack;
    public Texture2D iconNext;

    public Texture2D dotBlack;
    public Texture2D dotWhite;
    public Texture2D dotGold;
    public Texture2D dotSilver;
    public Texture2D dotBronze;
    public Texture2D dotNoCar;

    public Texture2D[] iconLevelSelect;
    public Texture2D[] medals;

    public Texture2D iconQuit;
    public Texture2D iconQuitPressed;

    public Texture2D iconSettings;

    public Texture2D iconMoreGames;

    public Texture2D iconLeaderboards;

    public Texture2D iconAchievements;

    public Texture2D iconCredits;
    public Texture2D iconCreditsPressed;
    public Texture2D iconCreditsSelected;

    public Texture2D iconFree;
    public Texture2D iconFreePressed;

    public Texture2D iconPlay;
    public Texture2D iconPlayPressed;
    public Texture2D iconPlaySelected;

	public Texture2D tiltControl;
	public Texture2D buttonControl;

    public Texture2D tutorialPopUp;

    public Texture2D tutorialGlow;

    public Texture2D starGlow;

    public Texture2D facebookIcon;
    public Texture2D twitterIcon;
    public Texture2D youtubeIcon;
    public Texture2D googleIcon;

    public Texture2D progressBarFilled;
    public Texture2D progressBarEmpty;

	public Texture2D freePortrait;
	public Texture2D freePortraitPressed;
	public Texture2D freePortraitSelected;
	public Texture2D freePortraitDone;

    public Texture2D none;
    public Texture2D bottom1Clicked;
    public Texture2D bottom2Clicked;
    public Texture2D bottom3Clicked;
    public Texture2D bottom4Clicked;
    public Texture2D bottom1Selected;
    public Texture2D bottom2Selected;
    public Texture2D bottom3Selected;
    public Texture2D bottom4Selected;

    public Texture2D main_TopBar;
    public Texture2D main_BotBar;

    public Texture2D a10Button;
    public Texture2D nextSelect;
    public Texture2D backSelect;
    public Texture2D trackSelect_BG;
    public Texture2D trackSelect_line;
    public Texture2D trackSelect_score1;
    public Texture2D trackSelect_score2;
    public Texture2D trackSelect_score3;
    public Texture2D trackSelect_scoreButton;
    public Texture2D trackSelect_scoreScroll;

    public Texture2D unlockTrackButton;
    public Texture2D BTN_Change_Car_left;
    public Texture2D BTN_Change_Car_leftPressed;
    public Texture2D trackSelect_MainMenu;
    public Texture2D trackSelect_MainMenuPressed;
    public Texture2D trackSelect_SelectCar;
    public Texture2D trackSelect_SelectCarPressed;
    public Texture2D trackSelect_Topbar;

    public Texture2D[] trackSelect_HighwayNames;
    public Texture2D trackselect_Content;
    public Texture2D trackselect_Lock;
    public Texture2D trackselect_Medals;
    public Texture2D trackselect_ArrowLeft;
    public Texture2D trackselect_ArrowLeftPressed;
    public Texture2D trackselect_ArrowRight;
    public Texture2D trackselect_ArrowRightPressed;
    public Texture2D trackselect_Mirror;
    public Texture2D trackselect_SpecialPickupON;
    public Texture2D trackselect_QuitChallenge;
    public Texture2D trackselect_QuitChallengePressed;
    public Texture2D trackselect_Background;

    public Texture2D friends;
    public Texture2D world;
    public Texture2D local;

    public Texture2D hackEdge;
    public Texture2D highscoreLine;
    public Texture2D gamecenterIcon;
    public Texture2D gamecenterIcon_pressed;
    public Texture2D trackselect_highscores;
    public Texture2D challengeButton;
    public Texture2D challengeButtonPressed;
    public Texture2D[] levelScreenshot;
    public Texture2D lockedMedal;
    public Texture2D screenShotOverlay;

    public Texture2D carSelect_SelectTrack;
    public Texture2D carSelect_StartGame;
    public Texture2D carSelect_StartGamePressed;
    public Texture2D[] carSelect_CarNames;
    public Texture2D carSelect_Credits;
    public Texture2D carSelect_CreditsPressed;
    public Texture2D carSelect_CreditsSelected;
    public Texture2D carSelect_CreditsNoBuy;
    public Texture2D carSelect_ColorbarLeft;
    public Texture2D carSelect_ColorbarLeftPressed;
    public Texture2D carSelect_ColorbarRight;
    public Texture2D carSelect_ColorbarRightPressed;
    public Texture2D carSelect_ColorBox;
    public Texture2D unlockSelected;
    public Texture2D carSelect_UnlockCar;
    public Texture2D carSelect_UnlockCarPressed;
    public Texture2D carSelect_NitroEmpty;
    public Texture2D emptyhack;
    public Texture2D carSelect_NitroEmptyPressed;
    public Texture2D carSelect_NitroCap;
    public Texture2D carSelect_ButtonOnly;
    public Texture2D carSelect_ButtonOnly_selected;
    public Texture2D carSelect_NitroFilled;
    public Texture2D carSelect_NitroFilledMaxxed;
    bool FillNitro = false;

    public Texture2D upgradeBar_BG;
    public Texture2D upgradeBar_BGPressed;
    public Texture2D upgradeBar_BGSelected;
    public Texture2D upgradeBar_BG_noArrow;
    public Texture2D upgradeBar_Fill;
    public Texture2D upgradeBar_FillMaxxed;
    public Texture2D upgradeBar_Fill_NOTAvailable;
    public Texture2D upgradeBar_Overlay;

    public Texture2D popup_AlphaBG;

    public Texture2D popup_BG;

    public Texture2D popup_BG_left;
    public Texture2D popup_BG_mid;
    public Texture2D popup_BG_right;

    public Texture2D popup_Cross;
    public Texture2D popup_CrossPressed;
    public Texture2D popup_CrossSelected;
    public Texture2D popup_Separator;

    public Texture2D popup_Achievement_Icon_Off;
    public Texture2D popup_Achievement_Icon_On;

    public Texture2D popup_Input_BG;

    public Texture2D popup_Toggle_Off;
    public Texture2D popup_Toggle_On;
    public Texture2D buyCredits_bg;
    public Texture2D buyCredits_bg_selected;
    public float creditsSelected_flash;
    public Texture2D buyCredits_bg_pressed;
    public Texture2D[] buyCredits_ribbon;
    public Texture2D buyCredits_stack;
    public Texture2D buyCredits_pile;
    public Texture2D buyCredits_briefcase;
    public Texture2D buyCredits_alot;
    public Texture2D buyCredits_more;
    public Texture2D buyCredits_vault;

    public Texture2D welcomebackstack;
    public Texture2D friendChallengeButton;
    public Texture2D friendChallengeButton_Pressed;
    public Texture2D friendChallengeButton_Challenged;

    public Texture2D friendChallenge_NoPhoto;

    public Texture2D challengeFriendTrack;
    public Texture2D challengeFriendTrackPressed;

    public Texture2D buyCredits;
    public Texture2D buyCreditsPressed;
    public Texture2D credits_Rife;
    public Texture2D credits_MINEVEL;

    public Texture2D achievementBG;
    public GUIStyle nullStyle;
    public GUISkin skin;

    public AudioClip unlockedCarSound;
    public AudioClip clickSound;
    public AudioClip paintSound;
    public AudioClip nitroFillSound;
    public AudioClip switchSound;
    public AudioClip wooshSound;
    public AudioClip achievementSound;
    public AudioClip notEnoughCredits;
	public AudioClip buySound;

    public Texture2D available_google;
    public Texture2D available_amazon;
    public Texture2D available_ios;

    /// <summary>
    /// Screen currently shown. A switch updates it only after the feedback delay.
    /// </summary>
    MainMenuState menuState = MainMenuState.main;
    TrackData selectedTrack;

    /// <summary>
    /// Screen that the next Awake opens. Awake resets it to main after using it.
    /// </summary>
    public static MainMenuState skipToState = MainMenuState.main;
    public static bool viewNextTrack = false;

    HighscoreOptions scoreOption = HighscoreOptions.Friends;

    /// <summary>
    /// Open popup, or none. Screen switches reset it to none.
    /// </summary>
    PopupState popupState = PopupState.none;

    bool isChallengesEnabled = false;
    private bool isScrollingHighscore;
    private bool startedScrollignHighscore;
    private HighscoreOptions scrollingHighscore;

    Vector2 horScrollPos = Vector2.zero;
    public Transform camCalculate_Target;
    public Transform camCalculate_RotateRoot;
    public Transform carRotateTarget;
    public RenderTexture render;

    /// <summary>
    /// Starts at -1.
    /// </summary>
    float fading = -1;
    /// <summary>
    /// Average of four completion ratios, each normally from 0 to 1, and recomputed by
    /// RecalculateGameProgress.
    /// </summary>
    public float gameProgress = 0.01f;
    /// <summary>
    /// Seconds between background changes in ChangeBackground.
    /// </summary>
    public int fadeTime = 5;

    float verticalScroll = 0;

    float fadeInAlpha = 1;

    public static float timeGameStarted = 0;
    bool showTrack = true;

    int lastPageVisit = 0;
    int maxItems = 0;
    int lastPage = 0;
    public float cap = 16;
    float achieveHeight = 0;
    int lastX = 0;

    private PopupState urlOpenHintWillGoBacKTo;

    Vector2 highscoreScrollPos1 = Vector2.zero;
    Vector2 highscoreScrollPos2 = Vector2.zero;
    Vector2 highscoreScrollPos3 = Vector2.zero;
    Vector2 achievementsScrollPos = Vector2.zero;
    Vector2 friendsScrollPos = Vector2.zero;
    Vector3 lastTouchPos = Vector3.zero;
    private Vector3 beganTouchPos = Vector3.zero;

    /// <summary>
    /// Starts at -1 and is set only by DelayedOverridePage.
    /// </summary>
    int overrideGoToPage = -1;
    bool wasUsingMovementStick = false;

    float lastScrollTime = -10;
    private float desiredRotX = -1;

    private List<ClickedTextures> clickedTexturesList = new List<ClickedTextures>();

    string loadingTip = string.Empty;
    string achieveText = string.Empty;


    Vector2 scrollPosition = Vector2.zero;
    /// <summary>
    /// GUI layout size of 1024 by 768.
    /// </summary>
    int guiScaleWidth = 1024;
    int guiScaleHeight = 768;

    /// <summary>
    /// Averages four ratios: medals against three per available track, unlocked cars against all
    /// cars, achievements earned against all achievements, and specials against available tracks.
    /// Each whole percent passed since the last stored report sends one analytics event and one
    /// Google event.
    /// </summary>
    private void RecalculateGameProgress() {
        gameProgress = 0.0F;
        gameProgress += Unlocks.getMedalCount / (Unlocks.GetTotalAvailableTracks() * 3.0F);
        gameProgress += (float)Unlocks.GetUnlockedCars() / (float)Unlocks.GetTotalAvailableCars();
        gameProgress += (float)Achievements.SP.GetGotAchievements() / (float)Achievements.SP.GetTotalAchievements();
        gameProgress += (float)Unlocks.GetTotalSpecials() / (float)Unlocks.GetTotalAvailableTracks();
        gameProgress /= 4.0F;
        // The stored value is clamped to 0..100, so a corrupt pref cannot push the loop start out
        // of range.
        int lastProgress = Mathf.Clamp(MINEVELPrefs.GetInt("lastReportGameProgress", 0), 0, 100);
        // For example, if 40 was stored last and progress is now 0.437, the loop reports 41, 42
        // and 43. If progress has not risen, it reports nothing.
        for (int i = lastProgress + 1; i <= (int)(gameProgress * 100.0F) && i <= 100; i++) {
            Dictionary<string, string> eventParams = new Dictionary<string, string>();
            eventParams["progress"] = "" + i;
            eventParams["totalCars"] = "" + Unlocks.GetUnlockedCars();
            eventParams["totalMedals"] = "" + Unlocks.getMedalCount;
            eventParams["totalAchievements"] = "" + Achievements.SP.GetGotAchievements();
            eventParams["totalSpecials"] = "" + Unlocks.GetTotalSpecials();
            MINEVELAnalyticsLayer.TrackEvent("game.OverallGameProgress", eventParams);
            Google.analytics.logEvent("Other", "GameProgress", "TotalProgress", "" + i);
        }
        // Saves the current percent even when it is lower than the stored one, so those percents
        // are reported again if progress later climbs back.
        MINEVELPrefs.SetInt("lastReportGameProgress", (int)(gameProgress * 100.0F));
    }
}
