using System;
using UnityEngine;
public partial class MainMenu : MonoBehaviour
{
    /// <summary>
    /// Draws the track-selection screen for one IMGUI pass; runs on every OnGUI event, so all state
    /// is read fresh each call and a button press is acted on only in the pass where GUI.Button
    /// returns true.
    /// </summary>
    void MenuTrack()
    {
        bool isNavigationLocked = false;
        // Page arrows and pager dots are hidden while a temporary track lock is active on this
        // screen, or while the tutorial has not yet passed the track-window step, so the player
        // cannot leave the page the tutorial points at.
        if ((tempLockTrackSelect && this.menuState == MainMenuState.selectTrack) || (Tutorial.DoingTutorial() && Tutorial.state <= TutorialState.TrackWindow))
        {
            isNavigationLocked = true;
        }
        int totalLevels = Unlocks.GetTotalLevels();
        // The current page is the scroll offset divided by the 1024 px page width, rounded. For
        // example, x = 2600 gives 2.54, which rounds to page 3. The upper clamp is totalLevels
        // rather than totalLevels - 1, so trackData must accept that index if the scroll position
        // passes the last page.
        int currentTrack = (int)Mathf.Clamp(Mathf.Round(this.horScrollPos.x / 1024f), 0f, (float)totalLevels);
        TrackData data = Unlocks.trackData[currentTrack];
        // A reversed track is recognised only by "(R)" in its title. The same flag goes to
        // SelectTrack and controls the mirror badge.
        bool isReversed = data.title.Contains("(R)");
        if (M2HIAP.canBuyCredits && !Tutorial.DoingTutorial())
        {
            GUI.DrawTexture(new Rect(332f, 83f, (float)this.carSelect_Credits.width, (float)this.carSelect_Credits.height), this.TextureFeedback(this.carSelect_Credits, this.carSelect_CreditsPressed), ScaleMode.ScaleToFit);
            if (this.popupState == PopupState.none)
            {
                if (GUI.Button(new Rect(332f, 83f, (float)this.carSelect_Credits.width, (float)this.carSelect_Credits.height), string.Empty, this.nullStyle) || MainMenuKeyNavigation.SP.CheckPressedButton(NavButtons.TrackBuy) || MainMenuKeyNavigation.SP.pressedX)
                {
                    this.ClickedTexture(this.carSelect_Credits);
                    this.SwitchPopupState(PopupState.buycredits);
                    this.ClickSound();
                }
                this.DrawSelected(new Vector3(332f, 83f), this.carSelect_CreditsSelected, NavButtons.TrackBuy);
            }
            this.MediumTextLeft(493f, 143f, WELBELIXUtils.GetCredits().ToString("N0"));
        }
        else
        {
            GUI.Label(new Rect(325f, 83f, (float)this.carSelect_CreditsNoBuy.width, (float)this.carSelect_CreditsNoBuy.height), this.carSelect_CreditsNoBuy);
            this.MediumText(550f, 143f, WELBELIXUtils.GetCredits().ToString("N0"));
        }
        if ((GameSettings.WELBELIXBuildSettings.IsA10WithSPILAPI() && GUI.Button(new Rect(120f, 130f, (float)this.a10Button.width * 0.75f, (float)this.a10Button.height * 0.75f), this.a10Button, this.nullStyle)) && (this.popupState == PopupState.none))
        {
            this.ClickSound();
            this.urlOpenHintWillGoBacKTo = this.popupState;
            if (Application.isWebPlayer)
            {
                this.SwitchPopupState(PopupState.urlPopupHint);
            }
            WELBELIXUtils.FriendlyOpenURL(WELBELIXUtils.GetA10URL());
        }
        this.PlainTexture(0f, 0f, this.trackSelect_Topbar);
        bool canPlayCurrent = Unlocks.CanPlayTrack(currentTrack);
        if (canPlayCurrent)
        {
            GUI.DrawTexture(new Rect(750f, 12f, (float)this.carSelect_StartGame.width, (float)this.carSelect_StartGame.height), this.TextureFeedback(this.carSelect_StartGame, this.carSelect_StartGamePressed), ScaleMode.ScaleToFit);
            if (this.popupState == PopupState.none)
            {
                if (GUI.Button(new Rect(750f, 12f, (float)this.carSelect_StartGame.width, (float)this.carSelect_StartGame.height), string.Empty, this.nullStyle) || MainMenuKeyNavigation.SP.CheckPressedButton(NavButtons.TrackStart))
                {
                    this.ClickedTexture(this.carSelect_StartGame);
                    this.ClickSound();
                    base.StartCoroutine(this.SelectTrack(Unlocks.trackData[currentTrack], isReversed));
                }
                this.DrawSelected(new Vector2(750f, 12f), this.nextSelect, NavButtons.TrackStart);
            }
        }
        GUI.DrawTexture(new Rect(0f, 12f, (float)this.BTN_Change_Car_left.width, (float)this.BTN_Change_Car_left.height), this.TextureFeedback(this.BTN_Change_Car_left, this.BTN_Change_Car_leftPressed), ScaleMode.ScaleToFit);
        if (this.popupState == PopupState.none)
        {
            if ((GUI.Button(new Rect(0f, 12f, (float)this.BTN_Change_Car_left.width, (float)this.BTN_Change_Car_left.height), string.Empty, this.nullStyle) || MainMenuKeyNavigation.SP.CheckPressedButton(NavButtons.TrackBack)) || MainMenuKeyNavigation.SP.pressedB)
            {
                this.ClickedTexture(this.BTN_Change_Car_left);
                this.ClickSound();
                this.SwitchState(MainMenuState.selectCar);
            }
            this.DrawSelected(new Vector2(0f, 12f), this.backSelect, NavButtons.TrackBack);
        }
        // The start button is drawn only for a playable track. If controller focus is on it when
        // the page changes to a locked track, focus moves to Back so that selection never points
        // at a button that is not there.
        if ((MainMenuKeyNavigation.SP.selectedButton == NavButtons.TrackStart) && !canPlayCurrent)
        {
            MainMenuKeyNavigation.SP.selectedButton = NavButtons.TrackBack;
        }
        // Highway name textures are indexed by track ID. Any ID beyond the array falls back to the
        // first name instead of throwing an out-of-range exception.
        if (data.ID < this.trackSelect_HighwayNames.Length)
        {
            this.CenterTexture(512f, 55f, this.trackSelect_HighwayNames[data.ID]);
        }
        else
        {
            this.CenterTexture(512f, 55f, this.trackSelect_HighwayNames[0]);
        }
        if (isReversed)
        {
            GUI.DrawTexture(new Rect(0x1cb, 72f, (float)this.trackselect_Mirror.width, (float)this.trackselect_Mirror.height), this.trackselect_Mirror);
        }
        if (!isNavigationLocked)
        {
            if (currentTrack != 0)
            {
                GUI.DrawTexture(new Rect(0f, 390f, (float)this.trackselect_ArrowLeft.width, (float)this.trackselect_ArrowLeft.height), this.TextureFeedback(this.trackselect_ArrowLeft, this.trackselect_ArrowLeftPressed), ScaleMode.ScaleToFit);
                if (((this.popupState == PopupState.none) && GUI.Button(new Rect(0f, 390f, (float)this.trackselect_ArrowLeft.width, (float)this.trackselect_ArrowLeft.height), string.Empty, this.nullStyle)) || ((OuyaInput.SP != null) && OuyaInput.SP.leftBackTopPressed))
                {
                    MINEVELAnalyticsLayer.TrackEvent("game.buttonpressed.Scene_Track_Left_Button_Press", "track", (currentTrack + 1).ToString());
                    this.ClickedTexture(this.trackselect_ArrowLeft);
                    // The page is not changed directly here; the coroutine does it. The analytics
                    // value is the 1-based track number.
                    base.StartCoroutine(this.DelayedOverridePage(currentTrack - 1));
                }
            }
            // There is no right arrow on the last page, so the coroutine is never asked for a page
            // past totalLevels - 1.
            if (currentTrack != (totalLevels - 1))
            {
                GUI.DrawTexture(new Rect(912f, 390f, (float)this.trackselect_ArrowRight.width, (float)this.trackselect_ArrowRight.height), this.TextureFeedback(this.trackselect_ArrowRight, this.trackselect_ArrowRightPressed), ScaleMode.ScaleToFit);
                if (((this.popupState == PopupState.none) && GUI.Button(new Rect(912f, 390f, (float)this.trackselect_ArrowRight.width, (float)this.trackselect_ArrowRight.height), string.Empty, this.nullStyle)) || ((OuyaInput.SP != null) && OuyaInput.SP.rightBackTopPressed))
                {
                    MINEVELAnalyticsLayer.TrackEvent("game.buttonpressed.Scene_Track_Right_Button_Press", "track", (currentTrack + 1).ToString());
                    this.ClickedTexture(this.trackselect_ArrowRight);
                    base.StartCoroutine(this.DelayedOverridePage(currentTrack + 1));
                }
            }
        }
        // -1 means no challenge is active. Pressing the quit-challenge button writes -1 back,
        // which hides the button from the next pass onward.
        if (MINEVELSocialPlugins.challengeTrack0Format != -1)
        {
            GUI.DrawTexture(new Rect(107f, 118f, (float)this.trackselect_QuitChallenge.width, (float)this.trackselect_QuitChallenge.height), this.TextureFeedback(this.trackselect_QuitChallenge, this.trackselect_QuitChallengePressed));
            if (GUI.Button(new Rect(107f, 118f, (float)this.trackselect_QuitChallenge.width, (float)this.trackselect_QuitChallenge.height), string.Empty, this.nullStyle))
            {
                this.ClickedTexture(this.trackselect_QuitChallenge);
                this.ClickSound();
                MINEVELSocialPlugins.challengeTrack0Format = -1;
            }
        }
        else if ((Application.platform == RuntimePlatform.IPhonePlayer) && (Unlocks.GetMedalForLevel(currentTrack) >= Unlocks.Medals.Bronze))
        {
            GUI.DrawTexture(new Rect(107f, 135f, (float)this.challengeFriendTrack.width, (float)this.challengeFriendTrack.height), this.TextureFeedback(this.challengeFriendTrack, this.challengeFriendTrackPressed));
            if (GUI.Button(new Rect(107f, 135f, (float)this.challengeFriendTrack.width, (float)this.challengeFriendTrack.height), string.Empty, this.nullStyle))
            {
                this.ClickedTexture(this.challengeFriendTrack);
                this.ClickSound();
                this.SwitchPopupState(PopupState.challengeFriends);
            }
        }
        GUI.BeginScrollView(new Rect(-5f, 0f, (float)(this.guiScaleWidth + 50), (float)(this.guiScaleHeight + 50)), this.horScrollPos, new Rect(0f, 0f, (float)((this.guiScaleWidth * totalLevels) + 50), 400f), false, false);
        for (int i = 0; i < totalLevels; i++)
        {
            int pageOffset = 0x400 * i;
            int yOffset = 0x19;
            // A page counts as snapped when the scroll offset is within 50 px of a 1024 px
            // boundary. Snapped, only the current page is built; while scrolling, the current page
            // and one neighbour on each side are built so the sliding edges are not blank.
            bool isSnapped = (this.horScrollPos.x % 1024f) < 50f || (this.horScrollPos.x % 1024f) > 974f;
            // Skipping pages outside this window keeps the controls of off-screen pages out of the
            // scroll view, so a hidden page's unlock or start button can never react to input.
            if (!((isSnapped && i == currentTrack) || (!isSnapped && (i >= (currentTrack - 1)) && (i <= (currentTrack + 1)))))
            {
                continue;
            }
            int unlockCost = Unlocks.GetLevelUnlockCosts(i);
            if ((this.popupState == PopupState.none) && Tutorial.HasFinishedTutorial())
            {
                // The Y button toggles between the track and highscore tabs. The check against
                // showTrack picks exactly one of the two branches, and pressedY is cleared inside
                // each branch. Without that, the second branch would see the same press in the
                // same pass and flip the tab straight back.
                if (GUI.Button(new Rect((float)(0x2c0 + pageOffset), (float)(0x8a + yOffset), 95f, 50f), string.Empty, this.nullStyle) || (!this.showTrack && (MainMenuKeyNavigation.SP.pressedY || ((OuyaInput.SP != null) && (OuyaInput.SP.leftBackPressed || OuyaInput.SP.buttonXPressed)))))
                {
                    // The Ouya shoulder and X flags are cleared once they are used, so a single
                    // press switches the tab once and is not read again on the next GUI event.
                    if (OuyaInput.SP != null)
                    {
                        OuyaInput.SP.leftBackPressed = OuyaInput.SP.buttonXPressed = false;
                    }
                    MainMenuKeyNavigation.SP.pressedY = false;
                    MINEVELAnalyticsLayer.TrackEvent("game.buttonpressed.Scene_Track_Track_Tab", "track", (i + 1).ToString());
                    this.ClickSound();
                    this.showTrack = true;
                }
                if (GUI.Button(new Rect((float)(0x315 + pageOffset), (float)(0x88 + yOffset), 138f, 50f), string.Empty, this.nullStyle) || (this.showTrack && (MainMenuKeyNavigation.SP.pressedY || ((OuyaInput.SP != null) && (OuyaInput.SP.rightBackPressed || OuyaInput.SP.buttonXPressed)))))
                {
                    if (OuyaInput.SP != null)
                    {
                        OuyaInput.SP.rightBackPressed = OuyaInput.SP.buttonXPressed = false;
                    }
                    MainMenuKeyNavigation.SP.pressedY = false;
                    MINEVELAnalyticsLayer.TrackEvent("game.buttonpressed.Scene_Track_Highscores_Tab", "track", (i + 1).ToString());
                    this.ClickSound();
                    this.showTrack = false;
                }
            }
            if (this.showTrack)
            {
                bool isLocked = !Unlocks.CanPlayTrack(i);
                this.CenterTexture(pageOffset + 0x200, 0x19f + yOffset, this.trackselect_Background);
                // Every page in the loop draws its icon, special pickup and best time from data,
                // the current track's record. A neighbouring page therefore shows the current
                // track's icon and screenshot while it scrolls in, and only its medals, costs and
                // stats come from index i.
                this.CenterTexture(pageOffset + 0x127, 0x13f + yOffset, this.iconLevelSelect[data.ID]);
                if (Unlocks.HasSpecialPickupForLevel(data))
                {
                    GUI.DrawTexture(new Rect((float)(pageOffset + 0x1b), (float)(0x10a + yOffset), 95f, 95f), this.trackselect_SpecialPickupON);
                }
                Texture2D medalTexture = this.medals[(int)Unlocks.GetMedalForLevel(i)];
                // medals[0] stands for no medal, so nothing is drawn over the slot. Locked tracks
                // draw lockedMedal at this same position further down.
                if (medalTexture != this.medals[0])
                {
                    this.PlainTexture((float)(pageOffset + 0x18), (float)(0x9c + yOffset), medalTexture);
                }
                // The medal enum is ordered, Bronze < Silver < Gold, so earning a higher medal
                // also lights up every lower badge.
                if (Unlocks.GetMedalForLevel(i) >= Unlocks.Medals.Bronze)
                {
                    GUI.DrawTexture(new Rect((float)(pageOffset + 0x188), 540f, 50f, 50f), this.medals[1]);
                }
                if (Unlocks.GetMedalForLevel(i) >= Unlocks.Medals.Silver)
                {
                    GUI.DrawTexture(new Rect((float)(pageOffset + 0x91), 521f, 50f, 50f), this.medals[2]);
                }
                if (Unlocks.GetMedalForLevel(i) >= Unlocks.Medals.Gold)
                {
                    GUI.DrawTexture(new Rect((float)(pageOffset + 0x10c), 472f, 50f, 50f), this.medals[3]);
                }
                string text = "--:--.--";
                // A best time of zero or less means the track has never been finished, so the
                // placeholder dashes are shown instead.
                if (Unlocks.GetBestTimeForLevel(data) > 0f)
                {
                    text = GameGUI.FormatedTimeString(Unlocks.GetBestTimeForLevel(data));
                }
                if (isLocked)
                {
                    this.SmallText(pageOffset + 300, 650 + yOffset, "TRACK LOCKED");
                }
                else
                {
                    this.SmallText(pageOffset + 300, 650 + yOffset, "Your best time: " + text);
                }
                this.SmallText(((pageOffset + 0x115) + 0x11) - 140, 0x233 + yOffset, GameGUI.FormatedTimeString(Unlocks.GetTimeFor(data, Unlocks.Medals.Silver)));
                this.SmallText(pageOffset + 0x123, 0x201 + yOffset, GameGUI.FormatedTimeString(Unlocks.GetTimeFor(data, Unlocks.Medals.Gold)));
                this.SmallText(((pageOffset + 0x115) - 11) + 140, 583 + yOffset, GameGUI.FormatedTimeString(Unlocks.GetTimeFor(data, Unlocks.Medals.Bronze)));
                Color textColor = new Color(1f, 1f, 1f, 0.5f);
                Color shadowColor = new Color(0f, 0f, 0f, 0.5f);
                this.SmallestText(pageOffset + 0x123, 0x215 + yOffset, Unlocks.GetCreditsForMEdalAndLevel(i, Unlocks.Medals.Gold).ToString("N0") + " Cash", textColor, shadowColor);
                this.SmallestText(((pageOffset + 0x115) + 0x11) - 140, 0x24c + yOffset, Unlocks.GetCreditsForMEdalAndLevel(i, Unlocks.Medals.Silver).ToString("N0") + " Cash", textColor, shadowColor);
                this.SmallestText(((pageOffset + 0x115) - 11) + 140, 0x25b + yOffset, Unlocks.GetCreditsForMEdalAndLevel(i, Unlocks.Medals.Bronze).ToString("N0") + " Cash", textColor, shadowColor);
                GUI.color = Color.white;
                this.SmallerMidText(pageOffset + 542, (482 + yOffset) - 8, "LENGTH: ", textColor, shadowColor);
                this.SmallerMidText(pageOffset + 542, (531 + yOffset) - 8, "CORNERS: ", textColor, shadowColor);
                this.SmallerMidText(pageOffset + 542, (580 + yOffset) - 8, "SUGGESTED CAR: ", textColor, shadowColor);
                this.SmallerMidText(pageOffset + 542, (629 + yOffset) - 8, "CASH TO BE EARNED: ", textColor, shadowColor);
                this.SmallerMidText((pageOffset + 542) + 205, (482 + yOffset) - 8, "TIME: ", textColor, shadowColor);
                this.SmallerMidText((pageOffset + 542) + 205, (531 + yOffset) - 8, "JUMPS: ", textColor, shadowColor);
                textColor = Color.white;
                shadowColor = Color.black;
                this.SmallerMidText((pageOffset + 542) + 110, (482 + yOffset) - 8, Unlocks.GetLevelKM(i) + " KM ", textColor, shadowColor);
                this.SmallerMidText((pageOffset + 542) + 120, (531 + yOffset) - 8, Unlocks.GetLevelCorners(i), textColor, shadowColor);
                this.SmallerMidText((pageOffset + 542) + 200, (580 + yOffset) - 8, Unlocks.GetRequiredCar(i).ToUpper(), textColor, shadowColor);
                // This is the cash still available up to gold, given the medal already earned. A
                // value of 0 is shown as COMPLETED; that check is made before the "-" substitution
                // for tracks that are not available.
                int startCredits = Unlocks.GetTotalCreditsForMEdalAndLevel(i, Unlocks.Medals.Gold, Unlocks.GetMedalForLevel(i));
                string cashText = startCredits.ToString("N0");
                if (!data.available)
                {
                    cashText = "-";
                }
                this.SmallerMidText((pageOffset + 542) + 240, (629 + yOffset) - 8, ((startCredits == 0) ? "COMPLETED" : cashText) + " ", textColor, shadowColor);
                this.SmallerMidText(((pageOffset + 542) + 205) + 60, (482 + yOffset) - 8, Unlocks.GetLevelSetting(i).ToUpper(), textColor, shadowColor);
                this.SmallerMidText(((pageOffset + 542) + 205) + 110, (531 + yOffset) - 8, Unlocks.GetLevelJumps(i), textColor, shadowColor);
                if (isLocked)
                {
                    this.PlainTexture((float)(pageOffset + 0x18), (float)(0x9c + yOffset), this.lockedMedal);
                    GUI.DrawTexture(new Rect((float)(543 + pageOffset), 234f, (float)(this.levelScreenshot[data.ID].width - 3), (float)this.levelScreenshot[data.ID].height), this.levelScreenshot[data.ID]);
                    GUI.DrawTexture(new Rect((float)(543 + pageOffset), 234f, (float)(this.screenShotOverlay.width - 3), (float)this.screenShotOverlay.height), this.screenShotOverlay);
                    GUI.DrawTexture(new Rect((float)(543 + pageOffset), 234f, (float)(this.levelScreenshot[data.ID].width - 3), (float)this.levelScreenshot[data.ID].height), this.blackPixel);
                    GUI.DrawTexture(new Rect((float)(543 + pageOffset), 234f, (float)(this.levelScreenshot[data.ID].width - 3), (float)this.levelScreenshot[data.ID].height), this.blackPixel);
                    if (data.title.Contains("(R)"))
                    {
                        GUI.color = new Color(1f, 1f, 1f, 0.2f);
                        this.SmallestText(pageOffset + 0x2e3, 470f, "(R) = Reversed", Color.white, Color.black);
                        GUI.color = Color.white;
                    }
                    // A track that is not available can't be bought here. The continue skips the
                    // unlock button and its text for this page only.
                    if (!data.available)
                    {
                        this.SmallestText(pageOffset + 0x2eb, 360f, "This track is only available in the\n    mobile version of the game.", Color.white, Color.black);
                        continue;
                    }
                    GUI.DrawTexture(new Rect((float)(570 + pageOffset), 303f, ((float)this.unlockTrackButton.width) * 0.95f, (float)this.unlockTrackButton.height), this.unlockTrackButton);
                    // The unlock hint names the previous track (i - 1). A locked page is expected
                    // to never be index 0.
                    this.SmallestText(pageOffset + 0x2e2, 410f, "Bronze medal in " + Unlocks.GetLevelName(i - 1) + " required\n       or unlock now for " + unlockCost.ToString("N0") + " Cash.", Color.white, Color.black);
                    if (this.popupState == PopupState.none)
                    {
                        if (GUI.Button(new Rect((float)(543 + pageOffset), 234f, (float)(this.levelScreenshot[data.ID].width - 3), (float)this.levelScreenshot[data.ID].height), string.Empty, this.nullStyle) || MainMenuKeyNavigation.SP.CheckPressedButton(NavButtons.TrackUnlockTrack))
                        {
                            // A tap that ends a swipe must not count as a click. HasJustScrolled
                            // filters that case, so a drag across the screenshot does not buy a
                            // track or start a race.
                            if (!this.HasJustScrolled())
                            {
                                MINEVELAnalyticsLayer.TrackEvent("game.buttonpressed.Scene_Track_Buy_Button_Press", "track", (i + 1).ToString());
                                // BuyTrack returns false when the purchase fails, for example when
                                // the player does not have enough cash. That case plays the
                                // not-enough-credits sound instead of the buy sound.
                                if (Unlocks.BuyTrack(i))
                                {
                                    this.PlayBuySound();
                                }
                                else
                                {
                                    base.audio.PlayOneShot(this.notEnoughCredits);
                                }
                            }
                        }
                        this.DrawSelected(new Vector2((float)(573 + pageOffset), 303f), this.unlockSelected, NavButtons.TrackUnlockTrack);
                    }
                    // A locked page ends here, so the playable-screenshot code below never runs
                    // for it.
                    continue;
                }
                GUI.DrawTexture(new Rect((float)(543 + pageOffset), 234f, (float)(this.levelScreenshot[data.ID].width - 3), (float)this.levelScreenshot[data.ID].height), this.levelScreenshot[data.ID]);
                GUI.DrawTexture(new Rect((float)(543 + pageOffset), 234f, (float)(this.screenShotOverlay.width - 3), (float)this.screenShotOverlay.height), this.screenShotOverlay);
                // This uses canPlayCurrent, the current page's result, and not !isLocked for page
                // i. When the current track is playable, an unlocked neighbour's screenshot can
                // also be pressed during a scroll, and it starts data, the current track.
                if (canPlayCurrent)
                {
                    // The pressed-state overlay is drawn only while TextureFeedback reports
                    // feedback for "trackImage".
                    if (this.TextureFeedback("trackImage", null, this.blackPixel) != null)
                    {
                        GUI.DrawTexture(new Rect((float)(543 + pageOffset), 234f, (float)(this.levelScreenshot[data.ID].width - 3), (float)this.levelScreenshot[data.ID].height), this.TextureFeedback("trackImage", null, this.blackPixel), ScaleMode.StretchToFill);
                    }
                    if ((this.popupState == PopupState.none) && GUI.Button(new Rect((float)(543 + pageOffset), 234f, (float)(this.levelScreenshot[data.ID].width - 3), (float)this.levelScreenshot[data.ID].height), string.Empty, this.nullStyle))
                    {
                        if (!this.HasJustScrolled())
                        {
                            this.ClickSound();
                            this.ClickedTexture("trackImage");
                            base.StartCoroutine(this.SelectTrack(data, isReversed));
                        }
                    }
                }
            }
            else
            {
                this.CenterTexture(pageOffset + 0x200, 0x19f + yOffset, this.trackselect_highscores);
                GUI.DrawTexture(new Rect((float)(0x16c + pageOffset), 267f, (float)this.highscoreLine.width, (float)this.highscoreLine.height), this.highscoreLine);
                GUI.DrawTexture(new Rect((float)(0x295 + pageOffset), 267f, (float)this.highscoreLine.width, (float)this.highscoreLine.height), this.highscoreLine);
                GUI.DrawTexture(new Rect((float)(0xb2 + pageOffset), 230f, (float)this.local.width, (float)this.local.height), this.local);
                GUI.DrawTexture(new Rect((float)(0x1d4 + pageOffset), 230f, (float)this.friends.width, (float)this.friends.height), this.friends);
                GUI.DrawTexture(new Rect((float)(0x2fd + pageOffset), 230f, (float)this.world.width, (float)this.world.height), this.world);
                // The local list always shows. Friends and world lists need a backend result;
                // without one, black panels marked NOT AVAILABLE are drawn instead. Each of the
                // three lists keeps its own scroll position, and the position is written back
                // every pass.
                this.highscoreScrollPos1 = this.ShowHighscore(new Rect((float)(0x4d + pageOffset), 270f, 289f, 426f), data, HighscoreOptions.Local, Leaderboards.localScoreArray[data.legacyHighscoreID], this.highscoreScrollPos1);
                if (this.isChallengesEnabled)
                {
                    GUI.DrawTexture(new Rect((float)(370 + pageOffset), 631f, (float)this.challengeButton.width, (float)this.challengeButton.height), this.TextureFeedback(this.challengeButton, this.challengeButtonPressed), ScaleMode.ScaleToFit);
                    if ((this.popupState == PopupState.none) && GUI.Button(new Rect((float)(370 + pageOffset), 631f, (float)this.challengeButton.width, (float)this.challengeButton.height), string.Empty, this.nullStyle))
                    {
                        MINEVELAnalyticsLayer.TrackEvent("game.buttonpressed.Scene_Track_ChallengeFriend_Button_Press", "track", (i + 1).ToString());
                        this.ClickedTexture(this.challengeButton);
                        this.ClickSound();
                        this.SwitchPopupState(PopupState.challengeFriends);
                        MINEVELSocialPlugins.SP.GetFriends();
                    }
                }
                if (Unlocks.WeHaveFriendsOrWorldHighscore())
                {
                    this.highscoreScrollPos2 = this.ShowHighscore(new Rect((float)(370 + pageOffset), 270f, 293f, 370f), data, HighscoreOptions.Friends, Leaderboards.friendsScoreArray[data.legacyHighscoreID], this.highscoreScrollPos2);
                    this.highscoreScrollPos3 = this.ShowHighscore(new Rect((float)(0x29b + pageOffset), 270f, 291f, 430f), data, HighscoreOptions.World, Leaderboards.worldScoreArray[data.legacyHighscoreID], this.highscoreScrollPos3);
                }
                else
                {
                    GUI.DrawTexture(new Rect((float)(370 + pageOffset), 268f, 291f, 429f), this.blackPixel);
                    GUI.DrawTexture(new Rect((float)(0x29b + pageOffset), 268f, 289f, 429f), this.blackPixel);
                    GUI.DrawTexture(new Rect((float)(0x3b0 + pageOffset), 687f, (float)this.hackEdge.width, (float)this.hackEdge.height), this.hackEdge);
                    string text = "NOT AVAILABLE";
                    GUI.color = new Color(1f, 1f, 1f, 0.9f);
                    this.StyledText(512f + pageOffset, 318f, text, this.skin.FindStyle("HighscoreText"), 2, new Color(0.6f, 0.6f, 0.6f, 0.6f), new Color(0f, 0f, 0f, 0.6f));
                    this.StyledText(806 + pageOffset, 318f, text, this.skin.FindStyle("HighscoreText"), 2, new Color(0.6f, 0.6f, 0.6f, 0.6f), new Color(0f, 0f, 0f, 0.6f));
                    GUI.color = Color.white;
                }
            }
        }
        // Everything from here on is in screen space, not page space, so the dots stay still while
        // the pages scroll.
        GUI.EndScrollView();
        if (!isNavigationLocked)
        {
            int dotSize = 0x23;
            // The dot row is centred on x = 512. For example, 10 tracks of 35 px each start at 512
            // - 175 = 337.
            int dotX = 0x200 - ((dotSize * totalLevels) / 2);
            for (int j = 0; j < totalLevels; j++)
            {
                Texture2D displaytexture = (currentTrack == j) ? this.dotWhite : this.pagerTrackButton(j);
                if ((this.popupState == PopupState.none) && GUI.Button(new Rect((float)dotX, (float)0x2c9, (float)dotSize, (float)dotSize), displaytexture, this.nullStyle))
                {
                    this.ClickSound();
                    MINEVELAnalyticsLayer.TrackEvent("game.buttonpressed.Scene_Track_PageDot_Button_Press", "DotNR", (j + 1).ToString());
                    // Clicking a dot jumps straight to the page. It also cancels any pending
                    // override with -1, so an earlier arrow coroutine can't pull the view back.
                    this.horScrollPos = new Vector2((float)(j * 0x400), 0f);
                    this.overrideGoToPage = -1;
                }
                dotX += dotSize;
            }
            if (!this.isScrollingHighscore)
            {
                // The highscore drag-start flag is reset whenever no highscore list is being
                // scrolled, so the next drag starts clean.
                this.startedScrollignHighscore = false;
            }
        }
        if (Tutorial.state == TutorialState.TrackWindow)
        {
            this.Tutorial_TrackWindow();
        }
    }
}
