/*
 * Draws the track-selection screen with Unity's immediate-mode GUI, redrawing everything and
 * checking every button again on each GUI event. The current track comes from the horizontal
 * scroll offset horScrollPos, one 1024-unit page per track. That index drives the header name, the
 * start button, the paging arrows and the page dots. Inside a scroll view, only the page near the
 * scroll position is drawn, and the shared showTrack flag picks either its detail tab or its
 * highscores tab. Most actions fire only while popupState is none, and they go through
 * SwitchState, SwitchPopupState, the SelectTrack and DelayedOverridePage coroutines, and Unlocks
 * purchases.
 */
using System;
using UnityEngine;
public partial class MainMenu : MonoBehaviour
{
    /// <summary>
    /// Calls GUI.Button and GUI.BeginScrollView, so it must run during a GUI pass. Its
    /// BeginScrollView and EndScrollView calls have to stay paired, so any early return added
    /// between them would leave the GUI scroll stack unbalanced.
    /// </summary>
    void MenuTrack()
    {
        // When locked, the paging arrows, the page dots and the highscore scroll reset at the end
        // are skipped. This happens on the track-select state with tempLockTrackSelect set, or
        // during a tutorial that has not passed TrackWindow; the <= test relies on the declared
        // order of TutorialState.
        bool isNavigationLocked = false;
        if ((tempLockTrackSelect && menuState == MainMenuState.selectTrack) || (Tutorial.DoingTutorial() && Tutorial.state <= TutorialState.TrackWindow))
        {
            isNavigationLocked = true;
        }
        int totalLevels = Unlocks.GetTotalLevels();
        // Page index is the scroll offset divided by the 1024-unit page width, rounded to the
        // nearest page. For example, x = 1600 gives 1.5625, which rounds to track 2, and x = 1400
        // gives 1.37, which rounds to track 1. Mathf.Round sends exact halves to the even integer,
        // so x = 512 gives 0 and x = 1536 gives 2.
        int currentTrack = (int)Mathf.Clamp(Mathf.Round(horScrollPos.x / 1024f), 0f, totalLevels);
        TrackData data = Unlocks.trackData[currentTrack];
        // The reversed variant is recognised only by the "(R)" marker in the title. The flag feeds
        // the mirror icon and the SelectTrack calls.
        bool isReversed = data.title.Contains("(R)");
        // The buyable credits widget is shown only when purchasing is possible outside the
        // tutorial. Otherwise a static label sits 7 units further left, and its count is drawn
        // with MediumText at a different x. "N0" adds group separators with no decimals, so 12500
        // shows as "12,500" under an English culture.
        if (M2HIAP.canBuyCredits && !Tutorial.DoingTutorial())
        {
            GUI.DrawTexture(new Rect(332f, 83f, carSelect_Credits.width, carSelect_Credits.height), TextureFeedback(carSelect_Credits, carSelect_CreditsPressed), ScaleMode.ScaleToFit);
            if (popupState == PopupState.none)
            {
                // A mouse click, the TrackBuy key-navigation button or the X press all open the
                // buy-credits popup. Because of the enclosing popupState check, none of them act
                // while another popup is open.
                if (GUI.Button(new Rect(332f, 83f, carSelect_Credits.width, carSelect_Credits.height), string.Empty, nullStyle) || MainMenuKeyNavigation.SP.CheckPressedButton(NavButtons.TrackBuy) || MainMenuKeyNavigation.SP.pressedX)
                {
                    ClickedTexture(carSelect_Credits);
                    SwitchPopupState(PopupState.buycredits);
                    ClickSound();
                }
                DrawSelected(new Vector3(332f, 83f), carSelect_CreditsSelected, NavButtons.TrackBuy);
            }
            MediumTextLeft(493f, 143f, WELBELIXUtils.GetCredits().ToString("N0"));
        }
        else
        {
            GUI.Label(new Rect(325f, 83f, carSelect_CreditsNoBuy.width, carSelect_CreditsNoBuy.height), carSelect_CreditsNoBuy);
            MediumText(550f, 143f, WELBELIXUtils.GetCredits().ToString("N0"));
        }
        // The && order matters: GUI.Button is evaluated, drawn and may consume the click before
        // the popupState test. So the button appears even with a popup open, but its action runs
        // only when popupState is none.
        if ((GameSettings.WELBELIXBuildSettings.IsA10WithSPILAPI() && GUI.Button(new Rect(120f, 130f, a10Button.width * 0.75f, a10Button.height * 0.75f), a10Button, nullStyle)) && (popupState == PopupState.none))
        {
            ClickSound();
            // Because the enclosing condition requires popupState none, the state remembered for
            // returning from the hint is none.
            urlOpenHintWillGoBacKTo = popupState;
            // Only the web player shows the hint popup first; the URL is opened on every platform
            // that reaches this branch.
            if (Application.isWebPlayer)
            {
                SwitchPopupState(PopupState.urlPopupHint);
            }
            WELBELIXUtils.FriendlyOpenURL(WELBELIXUtils.GetA10URL());
        }
        // Drawn after the credits widgets, so the top bar paints over whatever overlaps it there.
        PlainTexture(0f, 0f, trackSelect_Topbar);
        // Computed once for the page under the scroll position and reused for the start button,
        // the focus fix-up below and the screenshot click inside the page loop.
        bool canPlayCurrent = Unlocks.CanPlayTrack(currentTrack);
        if (canPlayCurrent)
        {
            GUI.DrawTexture(new Rect(750f, 12f, carSelect_StartGame.width, carSelect_StartGame.height), TextureFeedback(carSelect_StartGame, carSelect_StartGamePressed), ScaleMode.ScaleToFit);
            if (popupState == PopupState.none)
            {
                if (GUI.Button(new Rect(750f, 12f, carSelect_StartGame.width, carSelect_StartGame.height), string.Empty, nullStyle) || MainMenuKeyNavigation.SP.CheckPressedButton(NavButtons.TrackStart))
                {
                    ClickedTexture(carSelect_StartGame);
                    ClickSound();
                    // Starts the track with the current page's data and its reversed flag.
                    StartCoroutine(SelectTrack(Unlocks.trackData[currentTrack], isReversed));
                }
                DrawSelected(new Vector2(750f, 12f), nextSelect, NavButtons.TrackStart);
            }
        }
        GUI.DrawTexture(new Rect(0f, 12f, BTN_Change_Car_left.width, BTN_Change_Car_left.height), TextureFeedback(BTN_Change_Car_left, BTN_Change_Car_leftPressed), ScaleMode.ScaleToFit);
        if (popupState == PopupState.none)
        {
            // A click, the TrackBack navigation button or the B press all return to car selection.
            if ((GUI.Button(new Rect(0f, 12f, BTN_Change_Car_left.width, BTN_Change_Car_left.height), string.Empty, nullStyle) || MainMenuKeyNavigation.SP.CheckPressedButton(NavButtons.TrackBack)) || MainMenuKeyNavigation.SP.pressedB)
            {
                ClickedTexture(BTN_Change_Car_left);
                ClickSound();
                SwitchState(MainMenuState.selectCar);
            }
            DrawSelected(new Vector2(0f, 12f), backSelect, NavButtons.TrackBack);
        }
        // When the current track is not playable, the start button is not drawn. Keyboard focus
        // left on it is moved to the back button so navigation still rests on a visible control.
        if ((MainMenuKeyNavigation.SP.selectedButton == NavButtons.TrackStart) && !canPlayCurrent)
        {
            MainMenuKeyNavigation.SP.selectedButton = NavButtons.TrackBack;
        }
        // IDs past the end of the name texture array fall back to entry 0 instead of indexing out
        // of range.
        if (data.ID < trackSelect_HighwayNames.Length)
        {
            CenterTexture(512f, 55f, trackSelect_HighwayNames[data.ID]);
        }
        else
        {
            CenterTexture(512f, 55f, trackSelect_HighwayNames[0]);
        }
        if (isReversed)
        {
            GUI.DrawTexture(new Rect(459, 72f, trackselect_Mirror.width, trackselect_Mirror.height), trackselect_Mirror);
        }
        // The left arrow is hidden on the first page and the right arrow on the last page
        // (totalLevels - 1), so paging with them stays inside 0 to totalLevels - 1.
        if (!isNavigationLocked)
        {
            if (currentTrack != 0)
            {
                GUI.DrawTexture(new Rect(0f, 390f, trackselect_ArrowLeft.width, trackselect_ArrowLeft.height), TextureFeedback(trackselect_ArrowLeft, trackselect_ArrowLeftPressed), ScaleMode.ScaleToFit);
                // The grouping puts the leftBackTopPressed test outside the popupState check, so
                // that controller input pages even while a popup is open; only the mouse click
                // needs popupState none.
                if (((popupState == PopupState.none) && GUI.Button(new Rect(0f, 390f, trackselect_ArrowLeft.width, trackselect_ArrowLeft.height), string.Empty, nullStyle)) || ((OuyaInput.SP != null) && OuyaInput.SP.leftBackTopPressed))
                {
                    // Analytics receives the 1-based track number, so track index 0 is reported as
                    // "1".
                    MINEVELAnalyticsLayer.TrackEvent("game.buttonpressed.Scene_Track_Left_Button_Press", "track", (currentTrack + 1).ToString());
                    ClickedTexture(trackselect_ArrowLeft);
                    // Paging goes through the DelayedOverridePage coroutine with the target index,
                    // rather than setting horScrollPos here.
                    StartCoroutine(DelayedOverridePage(currentTrack - 1));
                }
            }
            if (currentTrack != (totalLevels - 1))
            {
                GUI.DrawTexture(new Rect(912f, 390f, trackselect_ArrowRight.width, trackselect_ArrowRight.height), TextureFeedback(trackselect_ArrowRight, trackselect_ArrowRightPressed), ScaleMode.ScaleToFit);
                if (((popupState == PopupState.none) && GUI.Button(new Rect(912f, 390f, trackselect_ArrowRight.width, trackselect_ArrowRight.height), string.Empty, nullStyle)) || ((OuyaInput.SP != null) && OuyaInput.SP.rightBackTopPressed))
                {
                    MINEVELAnalyticsLayer.TrackEvent("game.buttonpressed.Scene_Track_Right_Button_Press", "track", (currentTrack + 1).ToString());
                    ClickedTexture(trackselect_ArrowRight);
                    StartCoroutine(DelayedOverridePage(currentTrack + 1));
                }
            }
        }
        // The quit button writes -1, so any other value shows this button. This button has no
        // popupState check, so it responds even with a popup open.
        if (MINEVELSocialPlugins.challengeTrack0Format != -1)
        {
            GUI.DrawTexture(new Rect(107f, 118f, trackselect_QuitChallenge.width, trackselect_QuitChallenge.height), TextureFeedback(trackselect_QuitChallenge, trackselect_QuitChallengePressed));
            if (GUI.Button(new Rect(107f, 118f, trackselect_QuitChallenge.width, trackselect_QuitChallenge.height), string.Empty, nullStyle))
            {
                ClickedTexture(trackselect_QuitChallenge);
                ClickSound();
                MINEVELSocialPlugins.challengeTrack0Format = -1;
            }
        }
        else if ((Application.platform == RuntimePlatform.IPhonePlayer) && (Unlocks.GetMedalForLevel(currentTrack) >= Unlocks.Medals.Bronze))
        {
            GUI.DrawTexture(new Rect(107f, 135f, challengeFriendTrack.width, challengeFriendTrack.height), TextureFeedback(challengeFriendTrack, challengeFriendTrackPressed));
            if (GUI.Button(new Rect(107f, 135f, challengeFriendTrack.width, challengeFriendTrack.height), string.Empty, nullStyle))
            {
                ClickedTexture(challengeFriendTrack);
                ClickSound();
                SwitchPopupState(PopupState.challengeFriends);
            }
        }
        // Pages are laid out 1024 units apart, matching the divisor used to derive currentTrack.
        // The return value of BeginScrollView is not stored, so within this method horScrollPos
        // changes only through the page dots.
        GUI.BeginScrollView(new Rect(-5f, 0f, guiScaleWidth + 50, guiScaleHeight + 50), horScrollPos, new Rect(0f, 0f, (guiScaleWidth * totalLevels) + 50, 400f), false, false);
        for (int i = 0; i < totalLevels; i++)
        {
            int pageOffset = 1024 * i;
            int yOffset = 25;
            // A position within 50 units of a page boundary counts as snapped. For example, x =
            // 2060 leaves 12 after the modulo, so it is snapped and only page 2 is drawn. At x =
            // 1500 it leaves 476, so it is not snapped, and pages 0 to 2 around currentTrack 1 are
            // drawn. The value is the same on every iteration.
            bool isSnapped = (horScrollPos.x % 1024f) < 50f || (horScrollPos.x % 1024f) > 974f;
            if (!((isSnapped && i == currentTrack) || (!isSnapped && (i >= (currentTrack - 1)) && (i <= (currentTrack + 1)))))
            {
                continue;
            }
            // Read for every drawn page, but used only in the unlock prompt of a locked page.
            int unlockCost = Unlocks.GetLevelUnlockCosts(i);
            // The tab switches work only after the tutorial is finished and with no popup open.
            if ((popupState == PopupState.none) && Tutorial.HasFinishedTutorial())
            {
                // Besides the click, the Y press or the OuyaInput left shoulder or X flags switch
                // to the track tab, but only while the highscores tab is showing.
                if (GUI.Button(new Rect(704 + pageOffset, 138 + yOffset, 95f, 50f), string.Empty, nullStyle) || (!showTrack && (MainMenuKeyNavigation.SP.pressedY || ((OuyaInput.SP != null) && (OuyaInput.SP.leftBackPressed || OuyaInput.SP.buttonXPressed)))))
                {
                    // The Ouya shoulder and X flags are cleared once they are used, so a single
                    // press switches the tab once and is not read again on the next GUI event.
                    if (OuyaInput.SP != null)
                    {
                        OuyaInput.SP.leftBackPressed = OuyaInput.SP.buttonXPressed = false;
                    }
                    // Clearing pressedY and the X flag here also matters within this same pass.
                    // showTrack has just become true, so without the reset the highscores block
                    // right below would read the same press and flip the tab straight back.
                    MainMenuKeyNavigation.SP.pressedY = false;
                    MINEVELAnalyticsLayer.TrackEvent("game.buttonpressed.Scene_Track_Track_Tab", "track", (i + 1).ToString());
                    ClickSound();
                    showTrack = true;
                }
                // Mirror of the block above: the shared Y and X presses toggle towards whichever
                // tab is not showing. The right shoulder flag only selects highscores.
                if (GUI.Button(new Rect(789 + pageOffset, 136 + yOffset, 138f, 50f), string.Empty, nullStyle) || (showTrack && (MainMenuKeyNavigation.SP.pressedY || ((OuyaInput.SP != null) && (OuyaInput.SP.rightBackPressed || OuyaInput.SP.buttonXPressed)))))
                {
                    if (OuyaInput.SP != null)
                    {
                        OuyaInput.SP.rightBackPressed = OuyaInput.SP.buttonXPressed = false;
                    }
                    MainMenuKeyNavigation.SP.pressedY = false;
                    MINEVELAnalyticsLayer.TrackEvent("game.buttonpressed.Scene_Track_Highscores_Tab", "track", (i + 1).ToString());
                    ClickSound();
                    showTrack = false;
                }
            }
            // showTrack is a single flag for all pages, so neighbouring pages drawn mid-scroll
            // show the same tab.
            if (showTrack)
            {
                bool isLocked = !Unlocks.CanPlayTrack(i);
                CenterTexture(pageOffset + 512, 415 + yOffset, trackselect_Background);
                CenterTexture(pageOffset + 295, 319 + yOffset, iconLevelSelect[data.ID]);
                if (Unlocks.HasSpecialPickupForLevel(data))
                {
                    GUI.DrawTexture(new Rect(pageOffset + 27, 266 + yOffset, 95f, 95f), trackselect_SpecialPickupON);
                }
                // The medal enum value indexes the medals array, and entry 0 is treated as no
                // medal and left undrawn.
                Texture2D medalTexture = medals[(int)Unlocks.GetMedalForLevel(i)];
                if (medalTexture != medals[0])
                {
                    PlainTexture(pageOffset + 24, 156 + yOffset, medalTexture);
                }
                // These checks are cumulative. A Silver result draws the Bronze and Silver icons,
                // and Gold draws all three.
                if (Unlocks.GetMedalForLevel(i) >= Unlocks.Medals.Bronze)
                {
                    GUI.DrawTexture(new Rect(pageOffset + 392, 540f, 50f, 50f), medals[1]);
                }
                if (Unlocks.GetMedalForLevel(i) >= Unlocks.Medals.Silver)
                {
                    GUI.DrawTexture(new Rect(pageOffset + 145, 521f, 50f, 50f), medals[2]);
                }
                if (Unlocks.GetMedalForLevel(i) >= Unlocks.Medals.Gold)
                {
                    GUI.DrawTexture(new Rect(pageOffset + 268, 472f, 50f, 50f), medals[3]);
                }
                // A best time of zero or less is treated as no recorded time and shows the
                // placeholder.
                string text = "--:--.--";
                if (Unlocks.GetBestTimeForLevel(data) > 0f)
                {
                    text = GameGUI.FormatedTimeString(Unlocks.GetBestTimeForLevel(data));
                }
                if (isLocked)
                {
                    SmallText(pageOffset + 300, 650 + yOffset, "TRACK LOCKED");
                }
                else
                {
                    SmallText(pageOffset + 300, 650 + yOffset, "Your best time: " + text);
                }
                // The x offsets are fixed per medal. For example, Silver lands at pageOffset + 154
                // and Bronze at pageOffset + 406.
                SmallText(((pageOffset + 277) + 17) - 140, 563 + yOffset, GameGUI.FormatedTimeString(Unlocks.GetTimeFor(data, Unlocks.Medals.Silver)));
                SmallText(pageOffset + 291, 513 + yOffset, GameGUI.FormatedTimeString(Unlocks.GetTimeFor(data, Unlocks.Medals.Gold)));
                SmallText(((pageOffset + 277) - 11) + 140, 583 + yOffset, GameGUI.FormatedTimeString(Unlocks.GetTimeFor(data, Unlocks.Medals.Bronze)));
                // Half-transparent colours are used for the labels, then reassigned to opaque
                // white and black for the values drawn after them.
                Color textColor = new Color(1f, 1f, 1f, 0.5f);
                Color shadowColor = new Color(0f, 0f, 0f, 0.5f);
                SmallestText(pageOffset + 291, 533 + yOffset, Unlocks.GetCreditsForMEdalAndLevel(i, Unlocks.Medals.Gold).ToString("N0") + " Cash", textColor, shadowColor);
                SmallestText(((pageOffset + 277) + 17) - 140, 588 + yOffset, Unlocks.GetCreditsForMEdalAndLevel(i, Unlocks.Medals.Silver).ToString("N0") + " Cash", textColor, shadowColor);
                SmallestText(((pageOffset + 277) - 11) + 140, 603 + yOffset, Unlocks.GetCreditsForMEdalAndLevel(i, Unlocks.Medals.Bronze).ToString("N0") + " Cash", textColor, shadowColor);
                GUI.color = Color.white;
                SmallerMidText(pageOffset + 542, (482 + yOffset) - 8, "LENGTH: ", textColor, shadowColor);
                SmallerMidText(pageOffset + 542, (531 + yOffset) - 8, "CORNERS: ", textColor, shadowColor);
                SmallerMidText(pageOffset + 542, (580 + yOffset) - 8, "SUGGESTED CAR: ", textColor, shadowColor);
                SmallerMidText(pageOffset + 542, (629 + yOffset) - 8, "CASH TO BE EARNED: ", textColor, shadowColor);
                SmallerMidText((pageOffset + 542) + 205, (482 + yOffset) - 8, "TIME: ", textColor, shadowColor);
                SmallerMidText((pageOffset + 542) + 205, (531 + yOffset) - 8, "JUMPS: ", textColor, shadowColor);
                textColor = Color.white;
                shadowColor = Color.black;
                SmallerMidText((pageOffset + 542) + 110, (482 + yOffset) - 8, Unlocks.GetLevelKM(i) + " KM ", textColor, shadowColor);
                SmallerMidText((pageOffset + 542) + 120, (531 + yOffset) - 8, Unlocks.GetLevelCorners(i), textColor, shadowColor);
                SmallerMidText((pageOffset + 542) + 200, (580 + yOffset) - 8, Unlocks.GetRequiredCar(i).ToUpper(), textColor, shadowColor);
                // Cash still available from the current medal up to Gold. The zero check is
                // applied last, so a track with nothing left shows "COMPLETED" even when it is
                // unavailable, and "-" appears only when some cash remains.
                int startCredits = Unlocks.GetTotalCreditsForMEdalAndLevel(i, Unlocks.Medals.Gold, Unlocks.GetMedalForLevel(i));
                string cashText = startCredits.ToString("N0");
                if (!data.available)
                {
                    cashText = "-";
                }
                SmallerMidText((pageOffset + 542) + 240, (629 + yOffset) - 8, ((startCredits == 0) ? "COMPLETED" : cashText) + " ", textColor, shadowColor);
                SmallerMidText(((pageOffset + 542) + 205) + 60, (482 + yOffset) - 8, Unlocks.GetLevelSetting(i).ToUpper(), textColor, shadowColor);
                SmallerMidText(((pageOffset + 542) + 205) + 110, (531 + yOffset) - 8, Unlocks.GetLevelJumps(i), textColor, shadowColor);
                // A locked page draws its greyed screenshot and unlock prompt, then continues to
                // the next page, skipping the playable screenshot code below.
                if (isLocked)
                {
                    PlainTexture(pageOffset + 24, 156 + yOffset, lockedMedal);
                    GUI.DrawTexture(new Rect(543 + pageOffset, 234f, levelScreenshot[data.ID].width - 3, levelScreenshot[data.ID].height), levelScreenshot[data.ID]);
                    GUI.DrawTexture(new Rect(543 + pageOffset, 234f, screenShotOverlay.width - 3, screenShotOverlay.height), screenShotOverlay);
                    GUI.DrawTexture(new Rect(543 + pageOffset, 234f, levelScreenshot[data.ID].width - 3, levelScreenshot[data.ID].height), blackPixel);
                    GUI.DrawTexture(new Rect(543 + pageOffset, 234f, levelScreenshot[data.ID].width - 3, levelScreenshot[data.ID].height), blackPixel);
                    if (data.title.Contains("(R)"))
                    {
                        GUI.color = new Color(1f, 1f, 1f, 0.2f);
                        SmallestText(pageOffset + 739, 470f, "(R) = Reversed", Color.white, Color.black);
                        GUI.color = Color.white;
                    }
                    // Unavailable tracks get only the notice. The continue skips the unlock button
                    // and purchase handling.
                    if (!data.available)
                    {
                        SmallestText(pageOffset + 747, 360f, "This track is only available in the\n    mobile version of the game.", Color.white, Color.black);
                        continue;
                    }
                    GUI.DrawTexture(new Rect(570 + pageOffset, 303f, unlockTrackButton.width * 0.95f, unlockTrackButton.height), unlockTrackButton);
                    // The requirement text names the previous track, index i - 1.
                    SmallestText(pageOffset + 738, 410f, "Bronze medal in " + Unlocks.GetLevelName(i - 1) + " required\n       or unlock now for " + unlockCost.ToString("N0") + " Cash.", Color.white, Color.black);
                    if (popupState == PopupState.none)
                    {
                        if (GUI.Button(new Rect(543 + pageOffset, 234f, levelScreenshot[data.ID].width - 3, levelScreenshot[data.ID].height), string.Empty, nullStyle) || MainMenuKeyNavigation.SP.CheckPressedButton(NavButtons.TrackUnlockTrack))
                        {
                            // The purchase is skipped whenever HasJustScrolled reports true.
                            // BuyTrack's result picks the sound: true plays the buy sound, false
                            // plays notEnoughCredits.
                            if (!HasJustScrolled())
                            {
                                MINEVELAnalyticsLayer.TrackEvent("game.buttonpressed.Scene_Track_Buy_Button_Press", "track", (i + 1).ToString());
                                if (Unlocks.BuyTrack(i))
                                {
                                    PlayBuySound();
                                }
                                else
                                {
                                    audio.PlayOneShot(notEnoughCredits);
                                }
                            }
                        }
                        DrawSelected(new Vector2(573 + pageOffset, 303f), unlockSelected, NavButtons.TrackUnlockTrack);
                    }
                    // Ends a locked page here so the unlocked screenshot and start click are not
                    // drawn on top of it.
                    continue;
                }
                GUI.DrawTexture(new Rect(543 + pageOffset, 234f, levelScreenshot[data.ID].width - 3, levelScreenshot[data.ID].height), levelScreenshot[data.ID]);
                GUI.DrawTexture(new Rect(543 + pageOffset, 234f, screenShotOverlay.width - 3, screenShotOverlay.height), screenShotOverlay);
                // This uses the playability of the page under the scroll position, not of page i.
                if (canPlayCurrent)
                {
                    // TextureFeedback keyed by the string "trackImage" may return null, so it is
                    // drawn only when present. The same key is passed to ClickedTexture on click.
                    if (TextureFeedback("trackImage", null, blackPixel) != null)
                    {
                        GUI.DrawTexture(new Rect(543 + pageOffset, 234f, levelScreenshot[data.ID].width - 3, levelScreenshot[data.ID].height), TextureFeedback("trackImage", null, blackPixel), ScaleMode.StretchToFill);
                    }
                    if ((popupState == PopupState.none) && GUI.Button(new Rect(543 + pageOffset, 234f, levelScreenshot[data.ID].width - 3, levelScreenshot[data.ID].height), string.Empty, nullStyle))
                    {
                        if (!HasJustScrolled())
                        {
                            ClickSound();
                            ClickedTexture("trackImage");
                            // Starts the track with data and isReversed, both taken from the page
                            // under the scroll position.
                            StartCoroutine(SelectTrack(data, isReversed));
                        }
                    }
                }
            }
            else
            {
                // Highscores tab: a local column, plus friends and world columns when any such
                // scores exist.
                CenterTexture(pageOffset + 512, 415 + yOffset, trackselect_highscores);
                GUI.DrawTexture(new Rect(364 + pageOffset, 267f, highscoreLine.width, highscoreLine.height), highscoreLine);
                GUI.DrawTexture(new Rect(661 + pageOffset, 267f, highscoreLine.width, highscoreLine.height), highscoreLine);
                GUI.DrawTexture(new Rect(178 + pageOffset, 230f, local.width, local.height), local);
                GUI.DrawTexture(new Rect(468 + pageOffset, 230f, friends.width, friends.height), friends);
                GUI.DrawTexture(new Rect(765 + pageOffset, 230f, world.width, world.height), world);
                // ShowHighscore returns the column's updated scroll position, which is stored back
                // in one field per column; pages share these fields. The score arrays are indexed
                // by legacyHighscoreID, not by ID.
                highscoreScrollPos1 = ShowHighscore(new Rect(77 + pageOffset, 270f, 289f, 426f), data, HighscoreOptions.Local, Leaderboards.localScoreArray[data.legacyHighscoreID], highscoreScrollPos1);
                if (isChallengesEnabled)
                {
                    GUI.DrawTexture(new Rect(370 + pageOffset, 631f, challengeButton.width, challengeButton.height), TextureFeedback(challengeButton, challengeButtonPressed), ScaleMode.ScaleToFit);
                    if ((popupState == PopupState.none) && GUI.Button(new Rect(370 + pageOffset, 631f, challengeButton.width, challengeButton.height), string.Empty, nullStyle))
                    {
                        MINEVELAnalyticsLayer.TrackEvent("game.buttonpressed.Scene_Track_ChallengeFriend_Button_Press", "track", (i + 1).ToString());
                        ClickedTexture(challengeButton);
                        ClickSound();
                        SwitchPopupState(PopupState.challengeFriends);
                        // Friends are requested right after the challenge popup is opened.
                        MINEVELSocialPlugins.SP.GetFriends();
                    }
                }
                // Without friends or world scores, the two right columns are blacked out and
                // labelled "NOT AVAILABLE".
                if (Unlocks.WeHaveFriendsOrWorldHighscore())
                {
                    highscoreScrollPos2 = ShowHighscore(new Rect(370 + pageOffset, 270f, 293f, 370f), data, HighscoreOptions.Friends, Leaderboards.friendsScoreArray[data.legacyHighscoreID], highscoreScrollPos2);
                    highscoreScrollPos3 = ShowHighscore(new Rect(667 + pageOffset, 270f, 291f, 430f), data, HighscoreOptions.World, Leaderboards.worldScoreArray[data.legacyHighscoreID], highscoreScrollPos3);
                }
                else
                {
                    GUI.DrawTexture(new Rect(370 + pageOffset, 268f, 291f, 429f), blackPixel);
                    GUI.DrawTexture(new Rect(667 + pageOffset, 268f, 289f, 429f), blackPixel);
                    GUI.DrawTexture(new Rect(944 + pageOffset, 687f, hackEdge.width, hackEdge.height), hackEdge);
                    string text = "NOT AVAILABLE";
                    // The tint affects the styled text below and is reset to white right after.
                    GUI.color = new Color(1f, 1f, 1f, 0.9f);
                    StyledText(512f + pageOffset, 318f, text, skin.FindStyle("HighscoreText"), 2, new Color(0.6f, 0.6f, 0.6f, 0.6f), new Color(0f, 0f, 0f, 0.6f));
                    StyledText(806 + pageOffset, 318f, text, skin.FindStyle("HighscoreText"), 2, new Color(0.6f, 0.6f, 0.6f, 0.6f), new Color(0f, 0f, 0f, 0.6f));
                    GUI.color = Color.white;
                }
            }
        }
        // Closes the scroll view opened before the page loop.
        GUI.EndScrollView();
        if (!isNavigationLocked)
        {
            int dotSize = 35;
            // Centres the dot row on x = 512 using integer division. For example, 12 tracks give
            // 512 - 210 = 302, and the row ends at 722.
            int dotX = 512 - ((dotSize * totalLevels) / 2);
            for (int j = 0; j < totalLevels; j++)
            {
                // The current page uses the white dot; the others use whatever pagerTrackButton
                // returns for that index.
                Texture2D displaytexture = (currentTrack == j) ? dotWhite : pagerTrackButton(j);
                if ((popupState == PopupState.none) && GUI.Button(new Rect(dotX, 713, dotSize, dotSize), displaytexture, nullStyle))
                {
                    ClickSound();
                    MINEVELAnalyticsLayer.TrackEvent("game.buttonpressed.Scene_Track_PageDot_Button_Press", "DotNR", (j + 1).ToString());
                    // Jumps straight to the chosen page and sets overrideGoToPage to -1 in the
                    // same click.
                    horScrollPos = new Vector2(j * 1024, 0f);
                    overrideGoToPage = -1;
                }
                dotX += dotSize;
            }
            // The reset runs only while navigation is unlocked, since it sits inside the same
            // block as the dots.
            if (!isScrollingHighscore)
            {
                startedScrollignHighscore = false;
            }
        }
        // Drawn last so the tutorial overlay paints over the rest of the screen.
        if (Tutorial.state == TutorialState.TrackWindow)
        {
            Tutorial_TrackWindow();
        }
    }
}
