/*
 * Draws the garage (car selection) screen on each IMGUI pass and handles its input. The car shown
 * is the page under horScrollPos, which is 1024 units per page. Most buttons react only while
 * popupState is none. Buying a car, a stat upgrade or nitro goes through CreditsTransaction; an
 * upgrade or nitro step then raises a field on the shared CarStats and writes it to MINEVELPrefs,
 * and MainMenuCarSpawner.SP is told to reload or refresh the car model. Keyboard and pad focus
 * lives in MainMenuKeyNavigation.SP.selectedButton, and the code moves it off buttons the current
 * car cannot use. Tutorial.state decides which parts appear and is advanced by clicks; SelectCar
 * then moves on to track selection, and StartGame shows a loading tip and prepares the chosen
 * track's scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class MainMenu : MonoBehaviour
{
	// CAR MENU!!
	void MenuCar()
	{
		int totalCarsToBuy = Unlocks.GetTotalCars ();
		// Each car fills a 1024-wide page of the horizontal scroll, so the page index is the
		// rounded scroll offset. For example, x 1500 gives 1.46, which rounds to page 1, so the
		// car that is mostly in view counts as current.
		int scrollToPage = (int)Mathf.Round (horScrollPos.x / 1024);
		CarStats curCar = Unlocks.GetCarStats (scrollToPage);

		// When credit purchases are allowed and no tutorial is running, a buy button opens the
		// buycredits popup; the CarBuy nav button and the X button also open it. Otherwise a
		// static panel shows the balance, centered at a different x.
		if (M2HIAP.canBuyCredits && !Tutorial.DoingTutorial ()) {
				if (popupState == PopupState.none){
				if (PlainButton (332, 83, carSelect_Credits) || MainMenuKeyNavigation.SP.CheckPressedButton(NavButtons.CarBuy) || MainMenuKeyNavigation.SP.pressedX) {
					SwitchPopupState (PopupState.buycredits);
					ClickSound ();
				}
				DrawSelected (new Vector3 (332, 83), carSelect_CreditsSelected, NavButtons.CarBuy);
			}
			
			MediumTextLeft (493, 143, WELBELIXUtils.GetCredits ().ToString ("N0"));
		} else {
			GUI.Label (new Rect (325, 83, carSelect_CreditsNoBuy.width, carSelect_CreditsNoBuy.height), carSelect_CreditsNoBuy);
			MediumText (550, 143, WELBELIXUtils.GetCredits ().ToString ("N0"));
			
		}
		
		
		
		PlainTexture (0, 0, trackSelect_Topbar);
		
		
		
		if (GameSettings.WELBELIXBuildSettings.IsA10WithSPILAPI()) {
			if (GUI.Button (new Rect (50, 525, a10Button.width * 0.6f, a10Button.height * 0.6f), a10Button, nullStyle)) {
				// The click is handled only with no popup open, so urlOpenHintWillGoBacKTo always
				// stores none here. Web players switch to a hint popup before the URL opens.
				if (popupState == PopupState.none) {
					ClickSound ();
					urlOpenHintWillGoBacKTo = popupState;
					if (Application.isWebPlayer)
						SwitchPopupState (PopupState.urlPopupHint);
					
					WELBELIXUtils.FriendlyOpenURL (WELBELIXUtils.GetA10URL ());
				}
			}
		}
		
		
		// The select button appears only for owned cars, and during the tutorial only from the
		// CarSelect step on. Selecting a car at that step also advances the tutorial.
		if (Unlocks.HasUnlockedCar (curCar)) {
			if (Tutorial.state >= TutorialState.CarSelect || !Tutorial.DoingTutorial ()) {
				float offSetX = 750;
				GUI.DrawTexture (new Rect (offSetX, 12, trackSelect_SelectCar.width, trackSelect_SelectCar.height), TextureFeedback (trackSelect_SelectCar, trackSelect_SelectCarPressed), ScaleMode.StretchToFill);

				if (popupState == PopupState.none) {
					if (GUI.Button (new Rect (offSetX, 12, trackSelect_SelectCar.width, trackSelect_SelectCar.height), string.Empty, nullStyle) || MainMenuKeyNavigation.SP.CheckPressedButton(NavButtons.CarNext)) {
						ClickedTexture (trackSelect_SelectCar);
						ClickSound ();
						// SelectCar is passed the page index, not curCar.ID.
						StartCoroutine (SelectCar (scrollToPage));
						if (Tutorial.state == TutorialState.CarSelect) {
							Tutorial.NextTut();
						}
					}
					
					DrawSelected (new Vector2 (offSetX, 12), nextSelect, NavButtons.CarNext);
				}
			}
		} else {
			// A locked car has no select button and no usable upgrades. Focus resting on either of
			// those is moved to the back button or the unlock button, so it never stays on a
			// button that cannot be pressed.
			if (MainMenuKeyNavigation.SP.selectedButton == NavButtons.CarNext) {
				MainMenuKeyNavigation.SP.selectedButton = NavButtons.CarBack;
			}
			if (MainMenuKeyNavigation.SP.selectedButton == NavButtons.CarUpgrade1) {
				MainMenuKeyNavigation.SP.selectedButton = NavButtons.CarUnlockCar; 
			}
		}

		GUI.DrawTexture (new Rect (0, 12, trackSelect_MainMenu.width, trackSelect_MainMenu.height), TextureFeedback (trackSelect_MainMenu, trackSelect_MainMenuPressed), ScaleMode.StretchToFill);
		if (popupState == PopupState.none) {
			// The B button also returns to the main menu state.
			if (GUI.Button (new Rect (0, 12, trackSelect_MainMenu.width, trackSelect_MainMenu.height), string.Empty, nullStyle) || MainMenuKeyNavigation.SP.CheckPressedButton(NavButtons.CarBack) || MainMenuKeyNavigation.SP.pressedB) {
				ClickedTexture (trackSelect_MainMenu);
				ClickSound ();
				SwitchState (MainMenuState.main);
			}
			
			DrawSelected (new Vector2 (0, 12), backSelect, NavButtons.CarBack);
		}
		
		// Pages past the end of the name texture array fall back to the first name texture instead
		// of indexing out of range.
		if (scrollToPage < carSelect_CarNames.Length) {
			CenterTexture (512, 55, carSelect_CarNames [scrollToPage]);
		} else {
			CenterTexture (512, 55, carSelect_CarNames [0]);
		}
		if (!Tutorial.DoingTutorial () || Tutorial.state > TutorialState.CarSaveData) {
			// The first page has no left arrow, and the last page (totalCarsToBuy - 1) has no
			// right arrow. Each arrow logs curCar's title and passes the neighbouring page index
			// to DelayedOverridePage.
			if (scrollToPage != 0) {
				GUI.DrawTexture (new Rect (0, 390, trackselect_ArrowLeft.width, trackselect_ArrowLeft.height), TextureFeedback (trackselect_ArrowLeft, trackselect_ArrowLeftPressed), ScaleMode.StretchToFill);
				if (popupState == PopupState.none && GUI.Button (new Rect (0, 390, trackselect_ArrowLeft.width, trackselect_ArrowLeft.height), string.Empty, nullStyle) || (OuyaInput.SP != null && OuyaInput.SP.leftBackTopPressed)) {
					MINEVELAnalyticsLayer.TrackEvent ("game.buttonpressed.Scene_cars_Left_Button_Press", "CarName", curCar.title);
					ClickedTexture (trackselect_ArrowLeft);
					StartCoroutine (DelayedOverridePage (scrollToPage - 1));
				}
			}
			
			if (scrollToPage != totalCarsToBuy - 1) {
				GUI.DrawTexture (new Rect (912, 390, trackselect_ArrowRight.width, trackselect_ArrowRight.height), TextureFeedback (trackselect_ArrowRight, trackselect_ArrowRightPressed), ScaleMode.StretchToFill);
				if (popupState == PopupState.none && GUI.Button (new Rect (912, 390, trackselect_ArrowRight.width, trackselect_ArrowRight.height), string.Empty, nullStyle) || (OuyaInput.SP != null && OuyaInput.SP.rightBackTopPressed)) {
					MINEVELAnalyticsLayer.TrackEvent ("game.buttonpressed.Scene_cars_Right_Button_Press", "CarName", curCar.title);
					ClickedTexture (trackselect_ArrowRight);
					StartCoroutine (DelayedOverridePage (scrollToPage + 1));
				}
			}
		}

		if (Unlocks.HasUnlockedCar (curCar)) {

			// The five swatches show the car's current color in the middle with two neighbours on
			// each side, each index wrapped by ReturnColor. For example, colorNumber 0 draws
			// colors 13, 14, 0, 1 and 2.
			int colorNumber = MainMenuCarSpawner.SP.GetCarColorNR (curCar);

			// Measured from colorMiddleX 163, the swatch x positions are 80, 126, 163, 209 and
			// 245. The second swatch is a fixed 40 wide and the fourth is 10 narrower than the
			// texture.
			int colorMiddleX = 163;
			
			GUI.color = MainMenuCarSpawner.GetColorByNumber (ReturnColor (colorNumber - 2));
			GUI.DrawTexture (new Rect (colorMiddleX - 92 + 9, 165, carSelect_ColorBox.width, carSelect_ColorBox.height), carSelect_ColorBox);
			
			GUI.color = MainMenuCarSpawner.GetColorByNumber (ReturnColor (colorNumber - 1));
			GUI.DrawTexture (new Rect (colorMiddleX - 37, 165, 40, carSelect_ColorBox.height), carSelect_ColorBox);
			
			GUI.color = MainMenuCarSpawner.GetColorByNumber (ReturnColor (colorNumber));
			GUI.DrawTexture (new Rect (colorMiddleX, 165, carSelect_ColorBox.width, carSelect_ColorBox.height), carSelect_ColorBox);
			
			GUI.color = MainMenuCarSpawner.GetColorByNumber (ReturnColor (colorNumber + 1));
			GUI.DrawTexture (new Rect (colorMiddleX + 46, 165, carSelect_ColorBox.width - 10, carSelect_ColorBox.height), carSelect_ColorBox);

			GUI.color = MainMenuCarSpawner.GetColorByNumber (ReturnColor (colorNumber + 2));
			GUI.DrawTexture (new Rect (colorMiddleX - 10 + 92, 165, carSelect_ColorBox.width, carSelect_ColorBox.height), carSelect_ColorBox);
			
			// The tint is reset here so later drawing is not colored by the last swatch.
			GUI.color = Color.white;

			
			Vector2 colorPos = new Vector2 (48, 155);
			
			StyledText (colorPos.x, colorPos.y - 20, "COLOR", skin.FindStyle ("LeftSmall"), 0);
			GUI.DrawTexture (new Rect (colorPos.x, colorPos.y, carSelect_ColorbarLeft.width, carSelect_ColorbarLeft.height), TextureFeedback (carSelect_ColorbarLeft, carSelect_ColorbarLeftPressed), ScaleMode.StretchToFill);
			if (popupState == PopupState.none && GUI.Button (new Rect (colorPos.x, colorPos.y, carSelect_ColorbarLeft.width, carSelect_ColorbarLeft.width), string.Empty, nullStyle) || OuyaInput.SP.leftBackPressed||MainMenuKeyNavigation.SP.pressedY) {
				// Clearing pressedY makes the same Y press fail the check at the next-color button
				// below, so Y only ever steps to the previous color.
				MainMenuKeyNavigation.SP.pressedY=false;
				// The Ouya back flag is cleared so the press is handled once, here.
				if (OuyaInput.SP != null)
					OuyaInput.SP.leftBackPressed=false;
				ClickedTexture (carSelect_ColorbarLeft);
				
				audio.PlayOneShot (paintSound);
				MainMenuCarSpawner.SP.PrevCarColor (scrollToPage);
				
				// Painting the car while the tutorial is at CarMain advances the tutorial.
				if (Tutorial.DoingTutorial ()) {
					if (Tutorial.state == TutorialState.CarMain) {
						Tutorial.NextTut();
					}
				}
			}
			GUI.DrawTexture (new Rect (colorPos.x + carSelect_ColorbarLeft.width, colorPos.y, carSelect_ColorbarRight.width, carSelect_ColorbarRight.height), TextureFeedback (carSelect_ColorbarRight, carSelect_ColorbarRightPressed), ScaleMode.StretchToFill);
			if (popupState == PopupState.none && GUI.Button (new Rect (colorPos.x + carSelect_ColorbarLeft.width, colorPos.y, carSelect_ColorbarRight.width, carSelect_ColorbarRight.width), string.Empty, nullStyle) || OuyaInput.SP.rightBackPressed||MainMenuKeyNavigation.SP.pressedY) {
				MainMenuKeyNavigation.SP.pressedY=false;
				if (OuyaInput.SP != null)	
					OuyaInput.SP.rightBackPressed=false;
				ClickedTexture (carSelect_ColorbarRight);
				
				audio.PlayOneShot (paintSound);
				MainMenuCarSpawner.SP.NextCarColor (scrollToPage);
				
				if (Tutorial.DoingTutorial ()) {
					if (Tutorial.state == TutorialState.CarMain) {
						Tutorial.NextTut();
					}
				}
			}
		}
		
		// The order of these calls matters. Each DrawUpgrade call can pass focus to the next bar,
		// so within one frame focus can move from top speed through acceleration and handling on
		// to nitro.
		if (!Tutorial.DoingTutorial () || Tutorial.state >= TutorialState.CarSpeedUpgrade) {
			DrawUpgrade (43, 620, "TOP SPEED", curCar, curCar.minTopspeed, curCar.maxTopspeed);
			DrawUpgrade (369, 620, "ACCELERATION", curCar, curCar.minAccel, curCar.maxAccel);
			DrawUpgrade (695, 620, "HANDLING", curCar, curCar.minHandling, curCar.maxHandling);
		}

		if (Unlocks.HasUnlockedCar(curCar) == true) {
			// The achievement call fires on every frame this screen shows an owned car whose four
			// stats have all reached their caps.
			if (curCar.minTopspeed >= curCar.maxTopspeed && curCar.minAccel >= curCar.maxAccel && curCar.minHandling >= curCar.maxHandling && curCar.minNitro >= curCar.maxNitro) {
				Achievements.SP.AchieveFullyUpgradedVehicle();	
			}			
		}


		if (popupState == PopupState.none && (!Tutorial.DoingTutorial () || Tutorial.state >= TutorialState.CarSpeedUpgrade)) {
			
			GUI.DrawTexture (new Rect (693, 100, carSelect_NitroEmpty.width, carSelect_NitroEmpty.height), carSelect_NitroEmpty);
			
			// The filled nitro bar is anchored on its right edge. Each nitro level reveals 13 more
			// pixels, so the texture's left UV edge moves left as minNitro grows. At level 9 the
			// rect starts at x 744 and fill_x covers 9*13+163 = 280 pixels of the texture width.
			float fill_x = (float)(curCar.minNitro * 13 + 163) / carSelect_NitroFilled.width;
			GUI.DrawTextureWithTexCoords (new Rect (744 + (9 - curCar.minNitro) * 13, 100, carSelect_NitroFilled.width, carSelect_NitroFilled.height), carSelect_NitroFilled, new Rect (1f - fill_x, 0, 1f, 1f));
		
			// The cap hides locked nitro levels from the left. Its width is 51 + (9 - maxNitro) *
			// 13 pixels, and its UVs crop the texture to match. For example, maxNitro 5 gives 103
			// pixels and maxNitro 9 gives 51.
			float cap_x = (float)(51+(9-curCar.maxNitro)*13)/ carSelect_NitroCap.width;
			Rect nitro_cap_rect = new Rect (693, 100, carSelect_NitroCap.width*cap_x, carSelect_NitroCap.height);
			GUI.DrawTextureWithTexCoords (nitro_cap_rect, carSelect_NitroCap, new Rect (0, 0, cap_x, 1));

			float nitro_x = 734;
			float nitro_y = 136;
			
			StyledText (nitro_x, nitro_y, "NITRO " + curCar.minNitro + "/" + curCar.maxNitro, skin.FindStyle ("LeftSmall"), 0);
			

			if (Unlocks.HasUnlockedCar (curCar) && curCar.minNitro < curCar.maxNitro) {
				// Each nitro step costs (minNitro + ID) * 25 credits. For example, level 2 on car
				// ID 3 costs 125.
				int nitroPrice = (curCar.minNitro + curCar.ID) * 25;
				if (!Tutorial.DoingTutorial ()) {
					GUI.DrawTexture (new Rect (909, 164, carSelect_ButtonOnly.width, carSelect_ButtonOnly.height), carSelect_ButtonOnly, ScaleMode.StretchToFill);
					SmallText (811, 235, "Upgrade: $" + nitroPrice);
				}
				
				if (popupState == PopupState.none && !Tutorial.DoingTutorial ()) {
					// The click area spans the whole empty nitro bar, starting at the cap's x of
					// 693. The level rises only when CreditsTransaction succeeds, and the new
					// value is saved under "carN" plus the car ID.
					if (GUI.Button (new Rect (nitro_cap_rect.x, nitro_cap_rect.y - 0, carSelect_NitroEmpty.width, carSelect_NitroEmpty.height), TextureFeedback (emptyhack, carSelect_NitroEmptyPressed), nullStyle) || MainMenuKeyNavigation.SP.CheckPressedButton(NavButtons.CarNitro)) {
						MINEVELAnalyticsLayer.TrackEvent ("game.buttonpressed.Scene_cars_Nitro_Button_Press", "CarName", curCar.title);
						ClickedTexture (emptyhack);
						if (CreditsTransaction (nitroPrice)) {
							audio.PlayOneShot (nitroFillSound);
							curCar.minNitro++;
							MINEVELPrefs.SetInt ("carN" + curCar.ID, curCar.minNitro);
						}
		                
					}

					DrawSelected (new Vector2 (909, 164), carSelect_ButtonOnly_selected, NavButtons.CarNitro);
				}
			}
		}
		
		
		// Unlock	
		if (!Unlocks.HasUnlockedCar (curCar)) {
			// MayBuyCar returns the reason a locked car can't be bought, or an empty string when
			// it can. When there is a reason, it runs twice per frame.
			if (MayBuyCar (curCar) != string.Empty) {
				SmallText (512, 486, MayBuyCar (curCar));

				
			} else {
				GUI.DrawTexture (new Rect (353, 495, carSelect_UnlockCar.width, carSelect_UnlockCar.height), TextureFeedback (carSelect_UnlockCar, carSelect_UnlockCarPressed), ScaleMode.StretchToFill);
				
				if (popupState == PopupState.none) {
					if (GUI.Button (new Rect (353, 495, carSelect_UnlockCar.width, carSelect_UnlockCar.height), string.Empty, nullStyle) || MainMenuKeyNavigation.SP.CheckPressedButton(NavButtons.CarUnlockCar)) {

						// Clicks are ignored while HasJustScrolled() is true. Even after that
						// check, BuyCar only unlocks the car if CreditsTransaction succeeds.
						if (!HasJustScrolled()) {
							MINEVELAnalyticsLayer.TrackEvent ("game.buttonpressed.Scene_cars_Buy_Button_Press", "CarName", curCar.title);
							BuyCar (curCar);
						}
					}
					DrawSelected (new Vector2 (353, 495), unlockSelected, NavButtons.CarUnlockCar);
				}

				SmallText (514, 486, "$" + curCar.unlockCosts.ToString ("N0") + " TO UNLOCK");

			}
		}
		if (!Tutorial.DoingTutorial () || Tutorial.state > TutorialState.CarSaveData) {
			// The pager dots are centered on guiScaleWidth using integer math, with a spacing of
			// dotWhite.width + 10. For example, a width of 22, 8 cars and guiScaleWidth 1024 give
			// a first x of 512 - 32 * 8 / 2 = 384. Each button is a fixed 32x32.
			int totalDotWidth = dotWhite.width + 10;
			int xPos = guiScaleWidth / 2 - totalDotWidth * totalCarsToBuy / 2;
			
			for (int i = 0; i < totalCarsToBuy; i++) {
				if (popupState == PopupState.none) {
					// The current page shows dotWhite; every other page shows its owned or locked
					// dot. A click jumps the scroll straight to i * 1024 and sets overrideGoToPage
					// to -1.
					if (GUI.Button (new Rect (xPos, 713, 32, 32), scrollToPage == i ? dotWhite : pagerCarButton (Unlocks.GetCarStats (i)), nullStyle)) {
						MINEVELAnalyticsLayer.TrackEvent ("game.buttonpressed.Scene_cars_PageDot_Button_Press", "DotNR", (i + 1).ToString());
						horScrollPos = new Vector2 (i * 1024, 0);
						overrideGoToPage = -1;
					}
				}
				xPos += (dotWhite.width + 10);
			}
		}
		
		//tutorial stuff here
		if (Tutorial.state == TutorialState.CarMain) {
			// The tutorial overlays are drawn last, after every other element on the screen.
			Tutorial_CarMain ();
		} else if (Tutorial.state == TutorialState.CarSpeedUpgrade) {
			Tutorial_CarSpeedUpgrade ();
		} else if (Tutorial.state == TutorialState.CarSelect) {
			Tutorial_CarSelect ();
		}
	}
	
	/// <summary>
	/// The checks run in a fixed order and the first match wins: a title containing "LOCKED", then
	/// too few specials (skipped when CHEATCREDITS_AND_SPECIAL_CAR is true), then lockedInWeb. The
	/// specials message reads, for example, "Special pick-ups found: 3/5".
	/// </summary>
	string MayBuyCar (CarStats thisCar)
	{
		if (thisCar.title.Contains ("LOCKED")) {
			return "This car is locked.\nMore tracks & cars will be added to this game in updates!";
		}
		
		if (thisCar.requiredSpecials > Unlocks.GetTotalSpecials () && CHEATCREDITS_AND_SPECIAL_CAR == false) {
			return "Find the special pick up in every track to unlock this bonus car\n" + " Special pick-ups found: " + Unlocks.GetTotalSpecials () + "/" + thisCar.requiredSpecials + "";
		}
		if (thisCar.lockedInWeb == true) {
			return "This car is available in the mobile version of the game.\nDownload this game for your Android or iOS device for free!\nSee the main menu screen for the download links.";
		}
		return string.Empty;
	}

	/// <summary>
	/// Wraps an index into the range 0..14 for 15 colors: -1 becomes 14, -2 becomes 13, 15 becomes
	/// 0 and 16 becomes 1. Negative values wrap correctly only down to -15, which covers the offset
	/// of -2 that MenuCar uses.
	/// </summary>
	int ReturnColor(int color)
	{
		if (color < 0)
			return 15 + color;
		else 
			return color % 15;
	}
	
	bool CanAffordCar (CarStats thisCar)
	{
		// A balance exactly equal to the cost counts as affordable.
		return (WELBELIXUtils.GetCredits () >= thisCar.unlockCosts);
	}
	
	void BuyCar (CarStats thisCar)
	{
		// The sound, the unlock and the model reload happen only when CreditsTransaction reports
		// that the credits were taken.
		if (CreditsTransaction (thisCar.unlockCosts)) {
			audio.PlayOneShot (unlockedCarSound, 1);
			
			Unlocks.UnlockCar (thisCar);
			MainMenuCarSpawner.SP.ReloadCar (thisCar.ID);
		}
	}

	Texture2D pagerCarButton (CarStats car)
	{
		// Page dot for a car: dotBlack if the car is owned, dotNoCar if it is locked.
		if (Unlocks.HasUnlockedCar (car))
			return dotBlack;
		else
			return dotNoCar;
	}

	Texture2D pagerTrackButton (int level)
	{
		// Page dot for a track: a medal-colored dot when the track is playable, dotBlack when it
		// is playable without a medal, and dotNoCar when it can't be played.
		if (Unlocks.CanPlayTrack (level)) {
			Unlocks.Medals medal = Unlocks.GetMedalForLevel (level);
			if (medal == Unlocks.Medals.Bronze)
				return dotBronze;
			else if (medal == Unlocks.Medals.Silver)
				return dotSilver;
			else if (medal == Unlocks.Medals.Gold)
				return dotGold;
			else
				return dotBlack;
		} else {
			return dotNoCar;
		}      
	}
	void DrawUpgrade (float x, float y, string title, CarStats carStats, int level, int maxLevel)
	{
		// The title's first letter picks the nav button: 'T' gives CarUpgrade1, 'A' gives
		// CarUpgrade2, and anything else gives CarUpgrade3. The same letters later pick the
		// analytics event and which stat is raised, so callers must keep these initials.
		NavButtons navButton = NavButtons.CarUpgrade3;
		if(title[0]=='T')
		 	navButton = NavButtons.CarUpgrade1;
		else if(title[0]=='A')
			navButton = NavButtons.CarUpgrade2;
		bool owned = Unlocks.HasUnlockedCar (carStats);

		StyledText (x + 5, y - 20, title + " " + level + "/" + maxLevel, skin.FindStyle ("LeftSmall"), 0);
		// A car that isn't owned, or a stat at its cap, gets the plain background with no arrow.
		// Otherwise the background shows pressed feedback keyed by the title.
		if (!owned || level >= maxLevel) {
			GUI.DrawTexture (new Rect (x, y, upgradeBar_BG_noArrow.width, upgradeBar_BG_noArrow.height), upgradeBar_BG_noArrow, ScaleMode.StretchToFill);
		} else {
			GUI.DrawTexture (new Rect (x, y, upgradeBar_BG_noArrow.width, upgradeBar_BG_noArrow.height), TextureFeedback (title, upgradeBar_BG, upgradeBar_BGPressed), ScaleMode.StretchToFill);
		}

		// The fill maps level 0..9 onto the bar with 11 pixels kept at each end: fillwidth = 11 +
		// (W - 22) * level / 9. So level 0 shows 11 pixels and level 9 shows W - 11. The UVs crop
		// by the same fraction so the texture is not stretched.
		float percentage = (float)level / 9;
		float fillwidth = 11 + (upgradeBar_Fill.width - 22) * percentage;
		Rect fill = new Rect (x, y, fillwidth, upgradeBar_Fill.height);
		GUI.DrawTextureWithTexCoords (fill, level >= maxLevel ? upgradeBar_FillMaxxed : upgradeBar_Fill, new Rect (0, 0, fillwidth / upgradeBar_Fill.width, 1));
				
		PlainTexture (x+30, y+8, upgradeBar_Overlay);
		
		// Levels above maxLevel are covered by the not-available texture at 25 pixels per level.
		// For example, maxLevel 6 gives a rect starting at x + 159 that is 70 pixels wide and uses
		// 3/9 of the texture.
		if(maxLevel<9){
			percentage = (float)maxLevel / 9;
			fill = new Rect (x + 9 + (25 * maxLevel), y, (9 - maxLevel) * 25 - 5, upgradeBar_Fill.height);
			GUI.DrawTextureWithTexCoords (fill, upgradeBar_Fill_NOTAvailable, new Rect (0, 0, (float)(9 - maxLevel) / 9, 1));
		}

		// The price grows with the current level and the car ID: level * (base + ID * carNr
		// multiplier). For example, level 2 on car ID 1 costs 2 * (base + carNr).
		int upgradePrice = level * (Unlocks.upgradeCost_baseMultiplayer + carStats.ID * Unlocks.upgradeCost_carNrMultiplayer);
		
		if (owned && level < maxLevel) {
			StyledText (x + 5, y + 70, "Upgrade: $" + upgradePrice.ToString ("N0"), skin.FindStyle ("LeftSmall"), 0);

			if (popupState == PopupState.none) {
				// The hit area is a 90x90 square near the bar's right end, starting at x + 210 and
				// 11 pixels above y.
				if (GUI.Button (new Rect (x + 210, y + 4 - 15, 90, 90), string.Empty, nullStyle) || MainMenuKeyNavigation.SP.CheckPressedButton(navButton)) {

					if (title[0] == 'H')
						MINEVELAnalyticsLayer.TrackEvent ("game.buttonpressed.Scene_cars_Handling_Button_Press", "CarName", carStats.title);
					else if (title[0] == 'T')
						MINEVELAnalyticsLayer.TrackEvent ("game.buttonpressed.Scene_cars_TopSpeed_Button_Press", "CarName", carStats.title);
					else if (title[0] == 'A')
						MINEVELAnalyticsLayer.TrackEvent ("game.buttonpressed.Scene_cars_Acceleration_Button_Press", "CarName", carStats.title);

					ClickedTexture (title);
					if (CreditsTransaction (upgradePrice)) {
						
						if (Tutorial.state == TutorialState.CarSpeedUpgrade) {
							Tutorial.NextTut ();
						}
						
						string part = "S";
						if (title[0] == 'H') {
							part = "H";
							carStats.minHandling++;
						} else if (title[0] == 'A') {
							part = "A";
							carStats.minAccel++;
						} else {
							carStats.minTopspeed++;
						}
						// level is a by-value copy, so it is bumped to match the stat just raised
						// before being saved under "car" + part + ID. For example, top speed on
						// car 3 is saved under "carS3".
						level++;
						MINEVELPrefs.SetInt ("car" + part + carStats.ID, level);
						MainMenuCarSpawner.SP.RefreshCarUpgrades (carStats);
						
						// The spawner gets a different call when this step reaches the cap.
						if (level >= maxLevel)
							MainMenuCarSpawner.SP.FullyUpgradedPart (carStats, part);
						else
							MainMenuCarSpawner.SP.UpgradedOnePart ();
					}
				}
				DrawSelected (new Vector2 (x, y), upgradeBar_BGSelected, navButton);
			}
		} else if (MainMenuKeyNavigation.SP.selectedButton == navButton) {
			if (navButton == NavButtons.CarUpgrade1)
				MainMenuKeyNavigation.SP.selectedButton = NavButtons.CarUpgrade2;
			else if (navButton == NavButtons.CarUpgrade2)
				MainMenuKeyNavigation.SP.selectedButton = NavButtons.CarUpgrade3;
			else
				MainMenuKeyNavigation.SP.selectedButton = NavButtons.CarNitro;
		}
	}
	
	IEnumerator SelectCar (int i)
	{
		// This coroutine never yields a value, so its whole body runs inside the StartCoroutine
		// call. It saves the page index as LastSelectedCar, tells the spawner, records
		// timeGameStarted in real time and switches to track selection.
		MINEVELPrefs.SetInt ("LastSelectedCar", i);
		MainMenuCarSpawner.SP.SelectCar (i);
		timeGameStarted=Time.realtimeSinceStartup;
		
		SwitchState (MainMenuState.selectTrack);
		yield break;
	}
	
	
	IEnumerator StartGame ()
	{
		// The tip list is rebuilt on every start, with some tips added only when their conditions
		// hold.
		List<string> loadingTips = new List<string> ();

		loadingTips.Add("If you fully upgrade a car, its visuals will change");
		loadingTips.Add("Get a bronze medal to unlock the next track");
		loadingTips.Add("Even if you won't get a medal you can still\nfinish a race to collect the cash.");
		loadingTips.Add("Avoid obstacles to keep up speed");

		// The Crashdriver tip is added only while fewer specials have been found than there are
		// available tracks.
		if (Unlocks.GetTotalSpecials () < Unlocks.GetTotalAvailableTracks ()) {
			loadingTips.Add("If you find all special pickups, you can buy the Crashdriver car.");
		}
		
		loadingTips.Add("For a perfect start, accelerate just before '1' appears.");
		loadingTips.Add("Use nitro in corners for more control over your vehicle.");
		
		if (!M2HIAP.hasBoughtAdRemove && M2HIAP.canBuyCredits && !MINEVELChartboost.disabledChartboost) {
			loadingTips.Add("After your first cash purchase all in-game advertisements\n will be removed.");
		}
		
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			loadingTips.Add("If you accept and start a challenge from GameCenter, the\n ghost car will drive at your friends time.");
			loadingTips.Add("Challenge your friends to beat your best time!\n See the highscore tab of the track selection screen.");
		}
		
		if (WELBELIXUtils.HasKeyboard () && Unlocks.UnlockedAllCars ()) {
			loadingTips.Add("Secret: Press 'M' before a race to enable off track racing!");
		}

		if (WELBELIXUtils.HasKeyboard ()) {
			loadingTips.Add ("Steer by using either arrow keys or WASD.\nPress SPACE or SHIFT to use Nitro.");	
		}

		// Random.Range with int arguments excludes its upper bound, so any index from 0 to Count -
		// 1 can be picked.
		loadingTip = loadingTips [UnityEngine.Random.Range (0, loadingTips.Count)];

		// During the tutorial on devices with a keyboard, the controls tip always replaces the
		// random pick.
		if (Tutorial.DoingTutorial () && WELBELIXUtils.HasKeyboard ()) {
			loadingTip = "Steer by using either arrow keys or WASD.\nPress SPACE or SHIFT to use Nitro.";
		}

		SwitchState (MainMenuState.loadingScreen);
		MainMenuCarSpawner.SP.UnloadOtherCars ();

		// Yielding one frame lets the loading screen draw before the wait and the scene load
		// begin.
		yield return 0;

		// Polls once per frame until the selected track's scene can be loaded from the stream.
		while (!Application.CanStreamedLevelBeLoaded (selectedTrack.sceneName)) {
			yield return 0;
		}

		// Anti-aliasing is turned off unless the device counts as super high-end.
		if (!PerformanceSettings.IsSuperHighEndDevice ()) {
			QualitySettings.antiAliasing = 0;
		}

		PerformanceSettings.SetGameResolution ();

		// One more frame passes after SetGameResolution before the scene load is prepared.
		yield return 0;
		KillScene.PrepareLoadLevel(selectedTrack.sceneName);
	}

}
