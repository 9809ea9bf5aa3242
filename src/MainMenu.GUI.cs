/*
 * Draws the main menu's immediate-mode GUI each frame. OnGUI scales every coordinate to a virtual
 * resolution, picks a screen method from menuState, then draws the open popup, the achievements
 * overlay and a fade-in on top. The drawing helpers share a few pieces of state: tutorial popups
 * use shadowed text, glows pulse with the alpha from FadePing, and click feedback is a timed list
 * that ClickedTexture fills and TextureFeedback reads and prunes. Free-credit portraits open a URL
 * and start a coroutine that pays the reward once per prefs key, and CheckLastPlay compares stored
 * day counts to grant a return bonus.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class MainMenu : MonoBehaviour
{
	private enum HighscoreOptions {Local, Friends, World, None};
	/// <summary>
	/// OnGUI calls one screen-drawing method for each of these values, every frame.
	/// </summary>
	public enum MainMenuState {main, options, selectTrack, selectCar, loadingScreen};
	/// <summary>
	/// When this is anything but none, OnGUI draws DrawPopup over the current screen and turns
	/// GUILayout on.
	/// </summary>
	public enum PopupState {none, options, gamecredits, achievements, buycredits, welcome, notEnoughCredits, challengeFriends, freecredits, QuitConfirm, urlPopupHint, welcomeback};
	
	#region Private info vars
	/// <summary>
	/// One click-feedback entry: while Time.time has not passed untillTime, TextureFeedback returns
	/// the pressed texture for textureName.
	/// </summary>
	private class ClickedTextures
	{
		public string textureName;
		public float untillTime;
	}
	#endregion
		
	#region Global Selected Draw
	/// <summary>
	/// Does nothing without a joystick. Otherwise it registers navBut with CheckSelection, and if
	/// navBut is the selected button it draws tex at pos at native size with the pulsing FadePing
	/// alpha, then restores GUI.color.
	/// </summary>
	public void DrawSelected(Vector2 pos, Texture2D tex, NavButtons navBut)
	{
		if ( !MainMenuKeyNavigation.HasJoyStick() ){
			return;
		}
			
		MainMenuKeyNavigation.SP.CheckSelection(navBut);
					
		if ( MainMenuKeyNavigation.SP.selectedButton == navBut ){
			GUI.color = new Color(1,1,1,FadePing());
			GUI.DrawTexture(new Rect(pos.x, pos.y, tex.width, tex.height), tex);
			GUI.DrawTexture(new Rect(pos.x, pos.y, tex.width, tex.height), tex);
			GUI.color = Color.white;
		}
	}
	#endregion
	
	#region Free portraits
	/// <summary>
	/// Started by DrawFreeCreditsPortrait. It waits one second, then in the web player also waits
	/// until popupState is back to freecredits, which is after the URL hint popup has closed. Only
	/// then does it record the visit, count it in promo_all, show the pressed art, set key and pay
	/// the reward.
	/// </summary>
	private IEnumerator DelayPromoReward(string url, int number, string key, int reward)
	{		
		yield return new WaitForSeconds(1);
		while(Application.isWebPlayer && popupState != PopupState.freecredits)
		{
			// Yielding 0 resumes the loop on the next frame.
			yield return 0;
		}
		// A second click within the delay started another coroutine; only the first one pays.
		if(MINEVELPrefs.GetInt(key, 0) == 1) yield break;

		MINEVELAnalyticsLayer.TrackEvent("game.EarnFreeCredits_OpenedUrl", "PromoURL", url);
		MINEVELPrefs.SetInt("promo_all", MINEVELPrefs.GetInt("promo_all",0) + 1);

		// This name matches the title that DrawFreeCreditsPortrait passes to TextureFeedback, so
		// the pressed portrait shows for newScreenDelayFeedbackTime seconds.
		ClickedTexture("portrait" + number);
		ClickSound();
		// Setting key to 1 makes DrawFreeCreditsPortrait show the done texture and start no new
		// coroutine for this portrait.
		MINEVELPrefs.SetInt(key, 1);
		WELBELIXUtils.ReceiveCredits(reward);
	}
	
	/// <summary>
	/// Each row moves down by number * (freePortrait.height + 10). For example, with a 100-pixel
	/// portrait, number 2 draws 220 pixels below row 0. The texture is freePortraitDone once key is
	/// 1, otherwise the pressed or normal art from TextureFeedback.
	/// </summary>
	private void DrawFreeCreditsPortrait(Texture2D icon, string text, string url, int reward, string key, int number)
	{
		int movePosition = number * (freePortrait.height + 10);
		bool hasRecieved = MINEVELPrefs.GetInt(key, 0) == 1;
		
		GUI.DrawTexture(new Rect(238, 144 + movePosition, icon.width, icon.height), icon);
		CenterTexture(512, 170 + movePosition, hasRecieved ? freePortraitDone : TextureFeedback("portrait"+number, freePortrait, freePortraitPressed));
			
		Debug.Log(number);
		
		// Number 0, and any number not listed below, keeps FreeCreditsMINEVEL1.
		NavButtons navBut = NavButtons.FreeCreditsMINEVEL1;
		if ( number == 1 ){
			navBut = NavButtons.FreeCreditsMINEVEL2;
		}else if ( number == 2 ){
			navBut = NavButtons.FreeCreditsMINEVEL3;
		}else if( number == 3 ){
			navBut = NavButtons.FreeCreditsMINEVEL4;
		}else if( number == 5 ){
			navBut = NavButtons.FreeCreditsEVTENIX1;
		}else if( number == 6 ){
			navBut = NavButtons.FreeCreditsEVTENIX2;
		}
		
		DrawSelected(new Vector2( 237f, 137 + movePosition ), freePortraitSelected, navBut);
					
		// The hit area is centred on x = 512 using freePortrait's width but sized from
		// freePortraitPressed. Either a mouse click or a key-navigation press triggers it.
		if(GUI.Button(new Rect(512 - freePortrait.width / 2, 138 + movePosition, freePortraitPressed.width, freePortraitPressed.height), string.Empty, nullStyle) 
			|| MainMenuKeyNavigation.SP.CheckPressedButton(navBut) ){
			
			WELBELIXUtils.FriendlyOpenURL(url);
			// Stores the current popup so the URL hint popup can go back to it.
			urlOpenHintWillGoBacKTo = popupState;
			if(Application.isWebPlayer)
			{
				SwitchPopupState(PopupState.urlPopupHint);
			}

			// The URL opens on every press, but the reward coroutine starts only while key is
			// unset.
			if(!hasRecieved)
				StartCoroutine(DelayPromoReward(url, number, key, reward));
		}
		
		StyledText(298, 145 + movePosition, text, skin.FindStyle("PopupTitle"), 0, Color.white, Color.black);
		GUI.color = Color.white;
		
		StyledText(300, 175 + movePosition, reward + " Cash", skin.FindStyle("TuturialText"), 0, new Color(1f, 0.88f, 0.39f, 1f), Color.black);
		GUI.color = Color.white;
	}
	#endregion

	#region OnGUI
	/// <summary>
	/// Unity calls this for each GUI event. It draws nothing while trackSelect_BG is narrower than
	/// 10 pixels.
	/// </summary>
	void OnGUI()
	{
		if(trackSelect_BG.width < 10)
		{
			return;
		}

		if(popupState != PopupState.none){
			// GUILayout is needed only while a popup is open; with useGUILayout false, Unity skips
			// the layout pass for this component.
			useGUILayout = true;
		}else{
			useGUILayout = false;
		}
		
		// set new scaling
		Matrix4x4 scale = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, new Vector3 ((float)Screen.width / guiScaleWidth, (float)Screen.height / guiScaleHeight, 1));
		// From here on all coordinates are in guiScaleWidth × guiScaleHeight units. For example,
		// if guiScaleWidth were 1024 on a 2048-pixel screen, x = 512 would land at pixel 1024.
		GUI.matrix = scale;
		GUI.skin = skin;
		
		switch (menuState){
		
		case MainMenuState.main:
			MenuMain();
			break;
			
		case MainMenuState.options:
			MenuOptions();
			break;
			
		case MainMenuState.selectTrack:
			MenuTrack();
			break;
			
		case MainMenuState.selectCar:
			MenuCar();
			break;
						
		case MainMenuState.loadingScreen:
			LoadingScreen();
			break;
			
		default:
			break;
				
		}
			
		// Popup, Drawn all the time
		if ( popupState != PopupState.none ){
			// Drawn after the screen so the popup covers it.
			DrawPopup();
		}
		
		if(menuState != MainMenuState.loadingScreen){
			ShowMainMenuAchievements();
		}
			
		// Alpha drops by 4 per second, so a fade starting at 1 goes below 0.01 in about a quarter
		// second. trackSelect_BG is tinted black and stretched over an oversized rect so it covers
		// the whole scaled screen.
		if ( fadeInAlpha > 0.01f ){
			fadeInAlpha -= Time.deltaTime * 4;
			GUI.color = new Color(0, 0, 0, fadeInAlpha);
			GUI.DrawTexture(new Rect(-10, -10, 4000, 4000), trackSelect_BG);
			GUI.color = new Color(1, 1, 1, 1);
		}
	}
	#endregion
	
	#region Tutorial
	/// <summary>
	/// Each Tutorial_ step picks its objective text by input type, checking in this order:
	/// joystick, mobile, then mouse. It then glows the control the player should use.
	/// </summary>
	private void Tutorial_DisplayMainMenuText()
	{
		if ( MainMenuKeyNavigation.HasJoyStick() ){
			TutorialPopup(new Rect(735f, 345f, tutorialPopUp.width, tutorialPopUp.height), 
				"Become the best Highway Rally racer by setting the fastest times on all highways!", "Select Play to start your Highway Rally career!");
		}else if ( WELBELIXUtils.IsMobile() ){
			TutorialPopup(new Rect(735f, 345f, tutorialPopUp.width, tutorialPopUp.height), 
							"Become the best Highway Rally racer by setting the fastest times on all highways!", "Tap Play to start your Highway Rally career!");
		}else{
			TutorialPopup(new Rect(735f, 345f, tutorialPopUp.width, tutorialPopUp.height), 
							"Become the best Highway Rally racer by setting the fastest times on all highways!", "Click Play to start your Highway Rally career!");
		}
		
		TutorialGlow(new Rect(-50f, 425f, 400f, 150f));
	}
	
	private void Tutorial_CarMain()
	{
		// Clears the key-navigation selection for this step; the later steps preselect the button
		// they point at instead.
		MainMenuKeyNavigation.SP.selectedButton = NavButtons.NONE;
		
		// Overwrites the player's credit balance with a fixed amount for this step; later steps
		// set 200 and 100.
		WELBELIXUtils.SetCredits(0);
		string text= "In Highway Rally there are more than " + Unlocks.GetTotalAvailableCars() + 
				" cars to unlock with cash earned by racing. Once bought, you can upgrade its performance and change its color.";
		
		if(GameSettings.WELBELIXBuildSettings.IsOuya())
		{
			TutorialPopup(new Rect(40f, 240f, tutorialPopUp.width, tutorialPopUp.height), 
				text, "Press the left & right bumper buttons");
		}
		else if ( MainMenuKeyNavigation.HasJoyStick() ){
			TutorialPopup(new Rect(40f, 240f, tutorialPopUp.width, tutorialPopUp.height), 
			                               text, "Change the color of this Courser by pressing Y");
		}else if(WELBELIXUtils.IsMobile())
		{
			TutorialPopup(new Rect(40f, 240f, tutorialPopUp.width, tutorialPopUp.height), 
			                               text, "Change the color of this Courser by tapping it.");
		}else{
			TutorialPopup(new Rect(40f, 240f, tutorialPopUp.width, tutorialPopUp.height), 
			                               text, "Change the color of this Courser by clicking on it.");
		}
		TutorialGlow(new Rect(200f, 140f, 600f, 400f));
	}

	private void Tutorial_CarSpeedUpgrade()
	{
		MainMenuKeyNavigation.SP.selectedButton = NavButtons.CarUpgrade1;
		
		WELBELIXUtils.SetCredits(200);
		if ( MainMenuKeyNavigation.HasJoyStick() ){
			TutorialPopup(new Rect(40f, 240f, tutorialPopUp.width, tutorialPopUp.height), 
			              "Each car has 4 different properties which you can upgrade. Performance depends on Top Speed, Acceleration, " +
			              "Handling and Nitro. Upgrades enable you to get better track times.", "Upgrade Top Speed by selecting the +.");
		}else if( WELBELIXUtils.IsMobile() )
		{
			TutorialPopup(new Rect(40f, 240f, tutorialPopUp.width, tutorialPopUp.height), 
			              "Each car has 4 different properties which you can upgrade. Performance depends on Top Speed, Acceleration, " +
			              "Handling and Nitro. Upgrades enable you to get better track times.", "Upgrade Top Speed by tapping the +.");
		}else{
			TutorialPopup(new Rect(40f, 240f, tutorialPopUp.width, tutorialPopUp.height), 
			              "Each car has 4 different properties which you can upgrade. Performance depends on Top Speed, Acceleration, " +
			              "Handling and Nitro. Upgrades enable you to get better track times.", "Upgrade Top Speed by clicking the +.");
		}
		TutorialGlow(new Rect(260f, 615f, 80f, 80f));
	}

	private void Tutorial_CarNitro()
	{
		MainMenuKeyNavigation.SP.selectedButton = NavButtons.CarNitro;
		
		WELBELIXUtils.SetCredits(100);
		if ( MainMenuKeyNavigation.HasJoyStick() ){
			TutorialPopup(new Rect(40f, 240f, tutorialPopUp.width, tutorialPopUp.height), 
			              "And last but not least, your car is equipped with a nitro tank. " +
			              "If your tank is filled you can use it in a race for extra speed.", "Fill up your nitro tank by selecting on the +.");
		}else if( WELBELIXUtils.IsMobile() ){
			TutorialPopup(new Rect(40f, 240f, tutorialPopUp.width, tutorialPopUp.height), 
			              "And last but not least, your car is equipped with a nitro tank. " + 
			              "If your tank is filled you can use it in a race for extra speed.", "Fill up your nitro tank by tapping the +.");
		}else{
			TutorialPopup(new Rect(40f, 240f, tutorialPopUp.width, tutorialPopUp.height), 
			              "And last but not least, your car is equipped with a nitro tank. " + 
			              "If your tank is filled you can use it in a race for extra speed.", "Fill up your nitro tank by clicking on the +.");
		}
		TutorialGlow(new Rect(870f, 129f, 110f, 110f));
		
		TutorialGlow(new Rect(870f, 129f, 110f, 110f));		
	}
	
	private void Tutorial_CarSelect()
	{
		// Preselects CarNext so a joystick press goes straight to the next screen.
		MainMenuKeyNavigation.SP.selectedButton = NavButtons.CarNext;
		
		if ( WELBELIXUtils.IsMobile() ){
			TutorialPopup(new Rect(40f, 240f, tutorialPopUp.width, tutorialPopUp.height), 
				              "Well done!\n\nDid you notice that the visual appearance of cars changed when the Top Speed reached the maximum level?", 
				              "\nGo to the track selection.");
		}else {
			TutorialPopup(new Rect(40f, 240f, tutorialPopUp.width, tutorialPopUp.height), 
				              "Well done!\n\nDid you notice that the visual appearance of cars changed when the Top Speed reached the maximum level?", 
				              "\nGo to the track selection.");
		}
		
		TutorialGlow(new Rect(745f, 5f, 277f, 105f));
	}
	
	private void Tutorial_TrackWindow()
	{
		MainMenuKeyNavigation.SP.selectedButton = NavButtons.TrackStart;
		
		// Makes sure the popup is drawn fully opaque, whatever colour earlier drawing left set.
		GUI.color = new Color(1, 1, 1, 1);
		if ( MainMenuKeyNavigation.HasJoyStick() ){
			TutorialPopup(new Rect(598f, 280f, tutorialPopUp.width, tutorialPopUp.height), "Each Track has its own highscore, setting, length and challenges.\n\n" +
			              "The Bronze medal unlocks the next Track for free. Silver and Gold are rewarded with cash.", 
			              "Start the race!");
		}else if( WELBELIXUtils.IsMobile() )
		{
			TutorialPopup(new Rect(598f, 280f, tutorialPopUp.width, tutorialPopUp.height), "Each Track has its own highscore, setting, length and challenges.\n\n" +
			              "The Bronze medal unlocks the next Track for free. Silver and Gold are rewarded with cash.", 
			              "Start the race by tapping the button.");
		}else{
			TutorialPopup(new Rect(598f, 280f, tutorialPopUp.width, tutorialPopUp.height), "Each Track has its own setting, length and challenges.\n\n" +
			              "The Bronze medal unlocks the next Track for free. Silver and Gold are rewarded with cash.", 
			              "Start the race by clicking the button.");
		}
		GUI.color = Color.white;
		TutorialGlow(new Rect(745f, 5f, 277f, 105f));
	}	
	#endregion
	
	#region Tutorial Popup helpers
	/// <summary>
	/// Draws the popup background, a "Tutorial n/6" counter taken from Tutorial.state cast to int,
	/// then the main and objective texts. Each text is drawn twice, a dark copy one pixel right and
	/// down with a coloured copy on top, to give a drop shadow.
	/// </summary>
	private void TutorialPopup(Rect pos, string mainText, string objectiveText)
	{
		GUI.DrawTexture(pos, tutorialPopUp);
		
		StyledText(pos.x + 75, pos.y + 23, "Tutorial " + (int)Tutorial.state + "/6", skin.FindStyle("TuturialText"), 0);
		GUI.color = new Color(0.23f, 0.23f, 0.23f);
		// A grey copy drawn one pixel above the white counter gives an embossed look.
		StyledText(pos.x + 75, pos.y + 22, "Tutorial " + (int)Tutorial.state + "/6", skin.FindStyle("TuturialText"), 0);
		GUI.color = Color.white;

		// Inset applied to the text rects on top of the fixed margins.
		const int spread = 5;

		//Draw Main Text
		GUI.color = Color.black;
		GUI.Label(new Rect(pos.x + 15 + spread, pos.y + 53 + spread, pos.width - spread - 36, pos.height - spread - 23 ), mainText, skin.FindStyle("TuturialText") );
		GUI.color = Color.white;
		GUI.Label(new Rect(pos.x + 14 + spread, pos.y + 52 + spread, pos.width - spread - 36, pos.height - spread - 23 ), mainText, skin.FindStyle("TuturialText") );
		
		// Draw Objective Text
		GUI.color = Color.black;
		GUI.Label(new Rect(pos.x + 15 + spread, pos.y + 241 + spread, pos.width - spread - 36, pos.height - spread - 23 ), objectiveText, skin.FindStyle("TuturialText") );
		GUI.color = new Color(0.95f, 0.90f, 0.2f);
		GUI.Label(new Rect(pos.x + 14 + spread, pos.y + 240 + spread, pos.width - spread - 36, pos.height - spread - 23 ), objectiveText, skin.FindStyle("TuturialText") );	
		GUI.color = Color.white;
	}
	
	private void TutorialGlow(Rect pos)
	{
		GUI.color = new Color(1, 1, 1, FadePing());
		GUI.DrawTexture(pos, tutorialGlow);
		GUI.color = Color.white;
	}
	
	private void MoneyGlow(Rect pos)
	{
		GUI.color = new Color(1, 0.95f, 0.75f, FadePing());
		GUI.DrawTexture(pos, starGlow);
		GUI.color = Color.white;
	}
	#endregion
	
	#region Feedback Click Helpers
	/// <summary>
	/// Returns |fading|, so a negative fading still gives a usable alpha: -0.4 yields 0.4.
	/// </summary>
	private float FadePing()
	{
		return Mathf.Abs(fading);
	}

	private Texture2D TextureFeedback(Texture2D org, Texture2D replace){
		return TextureFeedback(org.name, org, replace);

	}

	/// <summary>
	/// Walks the list backwards so removing an expired entry doesn't skip the next one. It returns
	/// replace at the first unexpired entry named title, which means entries before that match are
	/// not pruned on this call. If no live entry matches, it returns org.
	/// </summary>
	private Texture2D TextureFeedback(string title, Texture2D org, Texture2D replace)
	{
		for(int a = clickedTexturesList.Count-1; a >= 0; a--){
			if(Time.time > clickedTexturesList[a].untillTime){
				clickedTexturesList.Remove(clickedTexturesList[a]);
			}else if(clickedTexturesList[a].textureName == title){
				return replace;
			}
		}		
		return org;
	}
	
	private void ClickedTexture(Texture2D tex)
	{
		ClickedTexture(tex.name);
	}

	/// <summary>
	/// Adds an entry that expires newScreenDelayFeedbackTime seconds from now. Repeated clicks add
	/// separate entries, each expiring on its own.
	/// </summary>
	private void ClickedTexture(string textureName)
	{
		ClickedTextures ct = new ClickedTextures();
		ct.textureName = textureName;
		
		ct.untillTime = Time.time + newScreenDelayFeedbackTime;
		clickedTexturesList.Add(ct);
	}
	#endregion
	
	/// <summary>
	/// Counts whole UTC days since a fixed reference date and always stores the result as lastDay.
	/// A stored value of 0 means there is no record yet, so nothing else happens. A stored day
	/// later than today pays away the whole balance unless hasBoughtAdRemove is set. The same day
	/// does nothing. An earlier day grants welcomeBackCreditsBonus and opens the welcome-back
	/// popup; for example, a stored 4000 with today's 4001 pays the bonus.
	/// </summary>
	public void CheckLastPlay()
	{
		TimeSpan span = DateTime.UtcNow - new DateTime(2010, 1, 1);
		
		int time = (int)span.TotalSeconds;
		int days = time / (3600 * 24);
		
		int shift = 0;
		// With shift at 0, the string round trip leaves d equal to days.
		string sDay = string.Empty + (days + shift);
		int d = int.Parse(sDay);
		
		int lastD = MINEVELPrefs.GetInt("lastDay", 0);
		
		MINEVELPrefs.SetInt("lastDay", d);
		
		if(lastD > 0)
		{
			if(lastD > d)
			{
				if(!M2HIAP.hasBoughtAdRemove)
				{
					Debug.Log("Cheater wipe credits");
					
					WELBELIXUtils.PayCredits(WELBELIXUtils.GetCredits());	
				}

			}else if(lastD == d)
			{
				// played today no bonus
			}else
			{
				// played another day
				WELBELIXUtils.ReceiveCredits(welcomeBackCreditsBonus);
				SwitchPopupState(PopupState.welcomeback);
			}
		}
	}
}
