/*
 * Draws the main menu each GUI pass and reacts to its buttons, and also holds a small options
 * screen, a click sound, a delayed quit and a track-select lock flag. MenuMain draws every element
 * and checks its button in the same call. Each button acts only while popupState is none, and a
 * press comes either from the mouse through GUI.Button or from
 * MainMenuKeyNavigation.SP.CheckPressedButton with the matching NavButtons value. A press leads to
 * SwitchPopupState, SwitchState, a URL open or the DelayedQuitApplication coroutine.
 */
using UnityEngine;
using System.Collections;

public partial class MainMenu : MonoBehaviour {

    /// <summary>
    /// Positions are laid out in a 1024×768 space: right-edge items use 1024 minus the texture
    /// width, and bottom items use 768 minus the texture height. Most blocks first draw their
    /// texture through TextureFeedback, then place an invisible nullStyle button over it.
    /// </summary>
    void MenuMain() {

		GUI.DrawTexture(new Rect(1024-iconCredits.width, 100, iconCredits.width, iconCredits.height), TextureFeedback(iconCredits,iconCreditsPressed));
		if (popupState == PopupState.none){
			if( GUI.Button(new Rect(920, 75, iconCredits.width, iconCredits.height), string.Empty, nullStyle) || MainMenuKeyNavigation.SP.CheckPressedButton(NavButtons.MainCredits) ) {
				MINEVELAnalyticsLayer.TrackEvent("game.buttonpressed.Main_GameCredits_Button_Press");
				ClickedTexture(iconCredits);
				ClickSound();
				
				// Achievements.SP is notified on every press, before the popup switches.
				Achievements.SP.AchieveGetOpenedCreditsScreen();
				SwitchPopupState(PopupState.gamecredits);
			}
			DrawSelected(new Vector2(1024-iconCreditsSelected.width, 100),iconCreditsSelected, NavButtons.MainCredits);
		}

		// The free-credits button shows outside the tutorial, on builds where IsGameStick is
		// false, and while the stored promo_all count is below amountOfPromos. The count is read
		// with a default of 0, so with amountOfPromos at 3 the button shows until the count
		// reaches 3.
		if( !Tutorial.DoingTutorial() && !GameSettings.WELBELIXBuildSettings.IsGameStick() && MINEVELPrefs.GetInt("promo_all",0) < amountOfPromos  ){
			GUI.DrawTexture(new Rect(1024-iconCredits.width, 95+iconCredits.height, iconFree.width, iconFree.height), TextureFeedback(iconFree,iconFreePressed));

			if (popupState == PopupState.none){
				if( GUI.Button(new Rect(920, 75+iconCredits.height, iconFree.width, iconFree.height), string.Empty, nullStyle) || MainMenuKeyNavigation.SP.CheckPressedButton(NavButtons.MainFreeCredits) ) {
				MINEVELAnalyticsLayer.TrackEvent("game.buttonpressed.Main_EarnFreeCredits_Button_Press");
					ClickedTexture(iconFree);
					ClickSound();
					SwitchPopupState(PopupState.freecredits);
				}
				DrawSelected(new Vector2(1024-iconCredits.width, 95+iconCredits.height),iconCreditsSelected, NavButtons.MainFreeCredits);
			}
		}

		// The A10 and store link buttons appear only on non-mobile platforms.
		if (!WELBELIXUtils.IsMobile())
		{
			int extraOffset = 0;
			if (GameSettings.WELBELIXBuildSettings.IsA10WithSPILAPI())
			{
				// GUI.Button is evaluated before the popupState test, so the button still draws
				// and takes clicks while a popup is open; the click then does nothing.
				if (GUI.Button(new Rect(10, 768 - a10Button.height - 110, a10Button.width, a10Button.height), a10Button, nullStyle) && popupState == PopupState.none)
				{
					ClickSound();
					// The current state, which is always none here, is saved so the URL hint popup
					// can return to it. The hint opens only in the web player, but the URL opens
					// in every case.
					urlOpenHintWillGoBacKTo = popupState;
					if (Application.isWebPlayer)
						SwitchPopupState(PopupState.urlPopupHint);
					WELBELIXUtils.FriendlyOpenURL(WELBELIXUtils.GetA10URL());
				}
			}
			
			// The three store badges stack up from the bottom-right corner at 210, 160 and 110
			// pixels above the bottom edge, each also minus its own height. extraOffset stays 0
			// here, so it shifts none of them.
			if (GUI.Button(new Rect(1024-available_ios.width - 10, 768 - available_ios.height - 210-extraOffset, available_ios.width, available_ios.height), available_ios, nullStyle) && popupState == PopupState.none){
				ClickSound();
				urlOpenHintWillGoBacKTo = popupState;
				if (Application.isWebPlayer)
					SwitchPopupState(PopupState.urlPopupHint);
				WELBELIXUtils.FriendlyOpenURL("https://itunes.apple.com/us/app/highway-rally/id572534263?ls=1&mt=8");
			}
			if (GUI.Button(new Rect(1024-available_google.width - 10, 768 - available_google.height - 160-extraOffset, available_google.width, available_google.height), available_google, nullStyle) && popupState == PopupState.none){
				ClickSound();
				urlOpenHintWillGoBacKTo = popupState;
				if (Application.isWebPlayer)
					SwitchPopupState(PopupState.urlPopupHint);
				WELBELIXUtils.FriendlyOpenURL("http://play.google.com/store/apps/details?id=com.spilgames.highwayrally");
			}
			if (GUI.Button(new Rect(1024-available_amazon.width - 10, 768 - available_amazon.height - 110-extraOffset, available_amazon.width, available_amazon.height), available_amazon, nullStyle) && popupState == PopupState.none){
				ClickSound();
				urlOpenHintWillGoBacKTo = popupState;
				if (Application.isWebPlayer)
					SwitchPopupState(PopupState.urlPopupHint);
				WELBELIXUtils.FriendlyOpenURL("http://www.amazon.com/gp/mas/dl/android?p=com.spilgames.highwayrally");
			}
		}
		
		// Both bars are drawn before the settings check, so they stay visible while settings load.
		PlainTexture(0,0,main_TopBar);
		PlainTexture(0,671,main_BotBar);

		if (!DaltavikAPI.SP.HasLoadedSettings())
		{
			// The label counts whole seconds since the level loaded. The early return hides
			// everything below it, including Play, Quit, the progress bar and the tutorial text.
			GUI.Label(new Rect(462, 369, 100, 30), "Loading settings.. " + (int)Time.timeSinceLevelLoad, skin.FindStyle("SmallMainCenter"));
			return;
		}

		GUI.DrawTexture(new Rect(0, 420, iconPlay.width, iconPlay.height), TextureFeedback(iconPlay, iconPlayPressed));
		if (popupState == PopupState.none){
			if(GUI.Button(new Rect(0,420,iconPlay.width,iconPlay.height), string.Empty, nullStyle) || MainMenuKeyNavigation.SP.CheckPressedButton(NavButtons.MainPlay))
			{
				MINEVELAnalyticsLayer.TrackEvent("game.buttonpressed.Main_Play_Button_Press");
				ClickedTexture(iconPlay);
				ClickSound();
				// Play moves to car selection, and it advances the tutorial if the tutorial is
				// waiting at its main-menu step.
				SwitchState(MainMenuState.selectCar);
				if (Tutorial.state == TutorialState.MainMenu)
				{
					Tutorial.NextTut();
				}
			}
			DrawSelected(new Vector2(0,420),iconPlaySelected, NavButtons.MainPlay);
		}

		// The quit button sits between Play and Options, as in the navigation table.
		GUI.DrawTexture(new Rect(0, 540, iconQuit.width, iconQuit.height), TextureFeedback(iconQuit, iconQuitPressed));
		if (popupState == PopupState.none){
			if(GUI.Button(new Rect(0, 540, iconQuit.width, iconQuit.height), string.Empty, nullStyle) || MainMenuKeyNavigation.SP.CheckPressedButton(NavButtons.MainQuit))
			{
				MINEVELAnalyticsLayer.TrackEvent("game.buttonpressed.Main_Quit_Button_Press");
				ClickedTexture(iconQuit);
				ClickSound();
				// Quitting runs as a coroutine so it can wait or switch popups instead of exiting
				// inside the GUI call.
				StartCoroutine(DelayedQuitApplication());
			}
			DrawSelected(new Vector2(0,540),iconQuitPressed, NavButtons.MainQuit);
		}

		// The bottom buttons key their pressed feedback by a string name instead of a texture, and
		// they draw their label icon as a separate texture on top.
		GUI.DrawTexture(new Rect(0, 686, bottom1Clicked.width, bottom1Clicked.height), TextureFeedback("optionsbut",  none, bottom1Clicked));
		GUI.DrawTexture(new Rect(53, 716, 131, 24), iconSettings);
		if (popupState == PopupState.none){
				if(GUI.Button(new Rect(0, 690, 215, 80), string.Empty, nullStyle) || MainMenuKeyNavigation.SP.CheckPressedButton(NavButtons.MainOptions))
				{
				MINEVELAnalyticsLayer.TrackEvent("game.buttonpressed.Option_Button_Press");
					ClickedTexture("optionsbut");
					ClickSound();
					SwitchPopupState(PopupState.options);
				}
			DrawSelected(new Vector2(0,686),bottom1Selected, NavButtons.MainOptions);
		}

		// The empty track is skipped once progress reaches 1. At 0.5 the filled bar is 320 px wide
		// and its texture coordinates run from 0 to 0.5, so it shows the left half of the fill
		// texture instead of squeezing the whole texture.
		if (gameProgress < 1f)
		{
			GUI.DrawTexture(new Rect(357, 24, 640, 22), progressBarEmpty);
		}
		
		if (gameProgress > 0)
		{
			GUI.DrawTextureWithTexCoords(new Rect(357, 24, 640 * gameProgress, 22), progressBarFilled, new Rect(0,0,gameProgress,1));
		}

		// Counts of 9 or less get a leading space so the tab-separated columns keep their width.
		// The medal total is three per track, so 12 tracks give 36, and special pickups allow one
		// per track.
		string progressLabel = string.Empty;
		progressLabel +="Cars "+Unlocks.GetUnlockedCars()+"/"+
				Unlocks.GetTotalAvailableCars()+"\t\t\t " + (Unlocks.GetUnlockedCars() <= 9 ? " " : string.Empty) + string.Empty +
				(Unlocks.getMedalCount <= 9 ? " " : string.Empty) + "Medals "+ Unlocks.getMedalCount + "/" + Unlocks.GetTotalAvailableTracks() * 3 + "\t\t\t" +
				(Achievements.SP.GetGotAchievements() <= 9 ? " " : string.Empty) + "Achievements " + Achievements.SP.GetGotAchievements() + "/" + Achievements.SP.GetTotalAchievements() +"\t\t " +
				(Unlocks.GetTotalSpecials() <= 9 ? " " : string.Empty) + "Special pick ups "+Unlocks.GetTotalSpecials()+"/"+Unlocks.GetTotalAvailableTracks()+string.Empty;


		GUI.Label(new Rect(356,3,150,20),"Game progress:", skin.FindStyle("SmallMain"));
		// The x position changes with the number of digits to keep the figure centred: 7 sits at
		// 607, 42 at 602 and 100 at 598. A progress of 0.996 already rounds to 100.
		int gps = Mathf.RoundToInt((gameProgress* 100));
		if( gps < 100 && gps > 9 ){
			GUI.Label(new Rect(602,26,150,20),gps+"", skin.FindStyle("SmallMainCenter"));
		}
		else if( gps < 10 ){
			GUI.Label(new Rect(607,26,150,20),gps+"", skin.FindStyle("SmallMainCenter"));
		}else{
			GUI.Label(new Rect(598,26,150,20),gps+"", skin.FindStyle("SmallMainCenter"));
		}

		// A dark copy, offset 2 px right and down, is drawn first as a shadow, then the light copy
		// on top. GUI.color is reset to white afterwards so later draws are not tinted.
		GUI.color = new Color(.2f,.2f,.2f);
		GUI.Label(new Rect(358,40,300,40), progressLabel, skin.FindStyle("SmallMain"));
		GUI.color = new Color(.65f,.65f,.65f);
		GUI.Label(new Rect(356,38,300,40), progressLabel, skin.FindStyle("SmallMain"));
		
		GUI.color = Color.white;

			// Leaderboards show on iPhone, on Mac, or on the IsAmazon build once MINEVELGameCircle
			// has loaded.
			if (Application.platform == RuntimePlatform.IPhonePlayer || WELBELIXUtils.IsMac() || (GameSettings.WELBELIXBuildSettings.IsAmazon() && MINEVELGameCircle.loaded))
			{
				GUI.DrawTexture(new Rect(216, 701, bottom2Clicked.width, bottom2Clicked.height), TextureFeedback("leaderBut",  none, bottom2Clicked));
				GUI.DrawTexture(new Rect(259,720,185,24), iconLeaderboards);
				if (popupState == PopupState.none){
					if(GUI.Button(new Rect(216, 701, 265, 66), string.Empty, nullStyle) || MainMenuKeyNavigation.SP.CheckPressedButton(NavButtons.MainLeaderboards))
					{
						MINEVELAnalyticsLayer.TrackEvent("game.buttonpressed.Leaderboards_Button_Press");
						ClickedTexture("leaderBut");
						ClickSound();
					}
				DrawSelected(new Vector2(216,701),bottom2Selected,NavButtons.MainLeaderboards);
				}
			}
		

		GUI.DrawTexture(new Rect(481, 704, bottom3Clicked.width, bottom3Clicked.height), TextureFeedback("acvhiefBut",  none, bottom3Clicked));
		GUI.DrawTexture(new Rect(530,716,176,26), iconAchievements);
		if (popupState == PopupState.none){
			if(GUI.Button(new Rect(480, 705, 265, 66),string.Empty, nullStyle) || MainMenuKeyNavigation.SP.CheckPressedButton(NavButtons.MainAchievements))
			{
				MINEVELAnalyticsLayer.TrackEvent("game.buttonpressed.Achievements_Button_Press");
				ClickedTexture("acvhiefBut");
				ClickSound();
				// The achievements popup opens only on platforms other than the iPhone player, the
				// OSX player and the IsAmazon build with MINEVELGameCircle loaded. On those three,
				// a press only tracks the event and plays feedback.
				if (!(GameSettings.WELBELIXBuildSettings.IsAmazon() && MINEVELGameCircle.loaded)
					&& Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.OSXPlayer)
				{
					SwitchPopupState(PopupState.achievements);
				}
			}
				DrawSelected(new Vector2(481,704),bottom3Selected,NavButtons.MainAchievements);
		}
		
		
		// More games is hidden on Ouya and GameStick builds.
		if (!GameSettings.WELBELIXBuildSettings.IsOuya() && !GameSettings.WELBELIXBuildSettings.IsGameStick())
		{
			GUI.DrawTexture(new Rect(753, 686, bottom4Clicked.width, bottom4Clicked.height), TextureFeedback("moregamesBut",  none, bottom4Clicked));
			GUI.DrawTexture(new Rect(805,714,173,23), iconMoreGames);
			if (popupState == PopupState.none){
				
								if(GUI.Button(new Rect(750, 700, 2672, 66), string.Empty, nullStyle) || MainMenuKeyNavigation.SP.CheckPressedButton(NavButtons.MainMoreGames))
				{
					MINEVELAnalyticsLayer.TrackEvent("game.buttonpressed.MoreGames_Button_Press");
					ClickedTexture("moregamesBut");
					ClickSound();
					// Full screen is turned off before any branch runs, so the window is in
					// windowed mode whichever target the link opens.
					Screen.fullScreen = false;
				// iPhone goes through DaltavikAPI.SP.instance, Android opens a store page chosen
				// by build, the A10 build opens its URL with the web hint, and all other platforms
				// fall back to a fixed URL.
				if(Application.platform == RuntimePlatform.IPhonePlayer){
					DaltavikAPI.SP.instance.AdsShowMoreGames();
				}
				else if(Application.platform == RuntimePlatform.Android){
					
					if (GameSettings.WELBELIXBuildSettings.IsAmazon())
						WELBELIXUtils.FriendlyOpenURL("http://www.amazon.com/gp/mas/dl/android?p=com.spilgames.highwayrally&showAll=1");
					else
						WELBELIXUtils.FriendlyOpenURL("https://play.google.com/store/search?q=pub:EVTENIX.com");
				}
				else if (GameSettings.WELBELIXBuildSettings.IsA10WithSPILAPI())
				{
					urlOpenHintWillGoBacKTo = popupState;
					if (Application.isWebPlayer)
						SwitchPopupState(PopupState.urlPopupHint);
					WELBELIXUtils.FriendlyOpenURL(WELBELIXUtils.GetA10URL());
				}
				else{
					WELBELIXUtils.FriendlyOpenURL("http://www.moregames.example/");
				}
			}
					DrawSelected(new Vector2(753,686),bottom4Selected,NavButtons.MainMoreGames);
			}
		}
		
		// Tutorial text is drawn last so it lies over the menu, and only at the main-menu tutorial
		// step.
		if (Tutorial.state == TutorialState.MainMenu)
		{
			Tutorial_DisplayMainMenuText();
		}
    }
	
	
	IEnumerator DelayedQuitApplication() {
		// GameStick builds ask for confirmation through the QuitConfirm popup instead of quitting.
		if (GameSettings.WELBELIXBuildSettings.IsGameStick())
		{
			SwitchPopupState(PopupState.QuitConfirm);
			yield break;
		}
		// WaitForSeconds uses scaled time, so this pause gives the click sound started just before
		// it time to play. If Time.timeScale is 0, the quit never comes.
		yield return new WaitForSeconds(0.2f);
		Application.Quit();
	}
	
	void ClickSound(){
		// PlayOneShot layers sounds on the AudioSource from the legacy audio property, so rapid
		// clicks overlap instead of cutting each other off.
		audio.PlayOneShot(clickSound);
	}
	void MenuOptions()
	{
		// The back button sits in the bottom-left corner, 10 px above the bottom of the scaled GUI
		// height, and returns to the main state.
		if (GUI.Button(new Rect(20, guiScaleHeight-10 - 144, 140, 144), iconBack, nullStyle))
		{
			ClickSound();
			SwitchState(MainMenuState.main);
		}

		// The title is centred by starting an 800-wide box 400 px left of the midpoint.
		GUI.Label(new Rect(guiScaleWidth / 2-400,0,800,90), "Options");
	}
	
	public bool tempLockTrackSelect
	{
		get{
			// The lock holds whenever challengeTrack0Format is 0 or above, and lifts only at -1 or
			// lower.
			return MINEVELSocialPlugins.challengeTrack0Format > -1;
		}
	}
}
