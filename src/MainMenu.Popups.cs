/*
 * Draws the main menu's modal popup layer on each GUI pass. It dims the screen and draws a frame:
 * a three-part wide frame for the buy-cash popup, the standard background for the others. It then
 * draws and handles the close cross for every popup except welcome. Next it branches on popupState
 * to draw that popup's rows and buttons and act on them, and it draws the title that the branch
 * chose last of all. Input comes from invisible GUI buttons and the MainMenuKeyNavigation
 * singleton, and settings persist through MINEVELPrefs string keys. Popups move between each other
 * by changing popupState, with urlOpenHintWillGoBacKTo as the return target for the link-hint
 * popup.
 */
using UnityEngine;

public partial class MainMenu : MonoBehaviour
{
    /// <summary>
    /// Uses immediate-mode GUI, so every call redraws and re-tests input on each pass. The only
    /// state that lasts between passes is in the fields it writes, such as popupState, the scroll
    /// positions and the prefs.
    /// </summary>
    void DrawPopup ()
    {
        // The overlay starts 15 units off the top-left corner. Because 15 is also added to its
        // width and height, its far edges land exactly at guiScaleWidth and guiScaleHeight.
        GUI.DrawTexture (new Rect (-15, -15, guiScaleWidth + 15, guiScaleHeight + 15), popup_AlphaBG, ScaleMode.StretchToFill, true);

        // Every popup except buy cash uses the single background centred on (512, 384). Buy cash
        // builds a wider frame from a tiled middle and two end caps.
        if (popupState != PopupState.buycredits)
            CenterTexture (512, 384, popup_BG);
        else {
            // Tiles the middle piece to the right of the left cap until 836 units are covered. The
            // loop runs while the remainder is still zero or more, so it can overshoot. With a
            // 100-wide tile it draws 9 tiles (836, 736 … 36, then -64 stops), covering 900 units.
            int widthToCover = 836 ;
            int currentDrawX = 60 + popup_BG_left.width;
            while (widthToCover >= 0) {
                Rect r = new Rect(
                    currentDrawX,
                    52,
                    popup_BG_mid.width,
                    popup_BG_mid.height);
                // Texture coordinates of 0..1 draw the whole tile once into its rectangle, with no
                // repeat or crop.
                GUI.DrawTextureWithTexCoords(r, popup_BG_mid, new Rect(0,0,1,1));
                
                currentDrawX += popup_BG_mid.width;
                widthToCover -= popup_BG_mid.width;
            }
            
            // The caps are drawn after the tiles so they sit on top of the tile run's ends. The
            // left cap starts at 62 and the right cap ends at 962.
            GUI.DrawTexture (new Rect (
            62,
            52,
                popup_BG_left.width,
                popup_BG_left.height), popup_BG_left, ScaleMode.StretchToFill, true);
    
            
            GUI.DrawTexture (new Rect (
            962 - popup_BG_right.width,
            52,
                popup_BG_right.width,
                popup_BG_right.height), popup_BG_right, ScaleMode.StretchToFill, true);
        }
        
        
        
        // The welcome popup skips the cross and its B/Esc handling, so it can only be left through
        // its own continue button.
        if (popupState != PopupState.welcome) {
            // On the wider buy-cash popup the cross moves 140 units right, to sit on that popup's
            // edge.
            int xOffsetForBuyCredits = 0;
            if (popupState == PopupState.buycredits)
                xOffsetForBuyCredits = 140;
    
            // The cross is drawn at 1.2x scale. Its hit area, the button below, is a fixed 100x100
            // box that starts 10 units up and to the left.
            GUI.DrawTexture (new Rect (770 + xOffsetForBuyCredits, 30, popup_Cross.width * 1.2f, popup_Cross.height * 1.2f), TextureFeedback (popup_Cross, popup_CrossPressed), ScaleMode.ScaleToFit);
            // The B and Esc presses close the popup just as a click on the cross does. This is the
            // cancel path for every popup that shows the cross, including QuitConfirm.
            if (GUI.Button (new Rect (760 + xOffsetForBuyCredits, 20, 100, 100), string.Empty, nullStyle) || MainMenuKeyNavigation.SP.pressedB || MainMenuKeyNavigation.SP.pressedEsc) {
                ClickedTexture (popup_Cross);
                ClickSound ();
                
                // Closing is the default. The two checks below can keep the popup open or send it
                // somewhere else instead.
                bool willClosePopup = true;
                // On buy cash, CheckSpecialOffer is called on every close attempt. When it returns
                // true, the popup is not closed here.
                if (popupState == PopupState.buycredits)
                    willClosePopup = !M2HIAP.CheckSpecialOffer();
                    
                // The link-hint popup does not close. It returns to the state saved in
                // urlOpenHintWillGoBacKTo before the link was opened.
                if (popupState == PopupState.urlPopupHint) {
                    willClosePopup = false;
                    SwitchPopupState(urlOpenHintWillGoBacKTo);
                }
                if (willClosePopup)
                    SwitchPopupState (PopupState.none);
            }
        }

        string popupTitle = string.Empty;

        // Options rows follow one pattern. CheckSelection is called with the row's button, the row
        // is tinted yellow when that button is selected, and a wide invisible button, the toggle
        // graphic or a navigation press flips the setting.
        if (popupState == PopupState.options) {
            popupTitle = "OPTIONS";
            
            MainMenuKeyNavigation.SP.CheckSelection (NavButtons.OptionsSound);
            if (MainMenuKeyNavigation.SP.selectedButton == NavButtons.OptionsSound)
                GUI.color = Color.yellow;
            // Without a joystick the yellow highlight is cancelled, so mouse and touch users see
            // plain white rows.
            if (!MainMenuKeyNavigation.HasJoyStick ())
                GUI.color = Color.white;
            
            // Sound on/off is read back from AudioListener.volume on every pass rather than kept
            // in a field. Turning it off sets volume 0 and stores "false"; turning it on restores
            // GameSettings.MUSIC_VOLUME and stores "true".
            bool soundIsOn = AudioListener.volume > 0f;
            if (soundIsOn) {
                StyledText (240, (158), "SOUND ON", skin.FindStyle ("PopupText"), 0, GUI.color);
                // Any of the three inputs toggles the setting. Because the state is re-read on the
                // next pass, the label and toggle graphic switch over one pass later.
                if (GUI.Button (new Rect (219, 125, 583, 80), string.Empty, nullStyle) || CenterButton (732, 165, popup_Toggle_On) || MainMenuKeyNavigation.SP.CheckPressedButton (NavButtons.OptionsSound)) {
                    audio.PlayOneShot (switchSound);
                    AudioListener.volume = (0f);
                    MINEVELPrefs.SetString ("gameVolume", "false");
                }
            } else {
                StyledText (240, (158), "SOUND OFF", skin.FindStyle ("PopupText"), 0, GUI.color);
                if (GUI.Button (new Rect (219, 125, 583, 80), string.Empty, nullStyle) || CenterButton (732, 165, popup_Toggle_Off) || MainMenuKeyNavigation.SP.CheckPressedButton (NavButtons.OptionsSound)) {
                    audio.PlayOneShot (switchSound);
                    AudioListener.volume = (GameSettings.MUSIC_VOLUME);
                    MINEVELPrefs.SetString ("gameVolume", "true");
                    audio.PlayOneShot (switchSound);
                    
                }
                
            }
            
            // The colour is reset before the separator so the highlight tint does not spill onto
            // it.
            GUI.color = Color.white;
            
            PlainTexture (220, 205, popup_Separator);
            
            MainMenuKeyNavigation.SP.CheckSelection (NavButtons.OptionsMusic);
            if (MainMenuKeyNavigation.SP.selectedButton == NavButtons.OptionsMusic)
                GUI.color = Color.yellow;
            // While master volume is zero, the music row shows a fixed label and has no button, so
            // music can't be toggled while sound is off.
            if (AudioListener.volume <= 0f) {
                StyledText (240, 238, "MUSIC DISABLED", skin.FindStyle ("PopupText"), 0, GUI.color);
            } else {
                StyledText (240, 238 , "MUSIC " + (GameSettings.musicSetting ? "ON" : "OFF"), skin.FindStyle ("PopupText"), 0, GUI.color);
                if (GUI.Button (new Rect (219, 208, 583, 80), string.Empty, nullStyle) || (CenterButton (732, 245, GameSettings.musicSetting ? popup_Toggle_On : popup_Toggle_Off) || MainMenuKeyNavigation.SP.CheckPressedButton (NavButtons.OptionsMusic))) {
                    audio.PlayOneShot (switchSound);
                    GameSettings.musicSetting = !GameSettings.musicSetting;
                }
            }
            GUI.color = Color.white;
    
            PlainTexture (220, 284, popup_Separator);
    
            // Vertical shift for the player-name row: 100 by default, 196 when the tilt row is
            // shown above it, which adds 96.
            int extraDrawOffset = 100;
            // The tilt-controls row appears only on mobile builds that are neither of the two
            // console builds checked here.
            if (WELBELIXUtils.IsMobile () && !GameSettings.WELBELIXBuildSettings.IsOuya () && !GameSettings.WELBELIXBuildSettings.IsGameStick ()) {
                extraDrawOffset = 100 + 96;
                int tiltRowOffset = 72;
                
                MainMenuKeyNavigation.SP.CheckSelection (NavButtons.OptionsTilt);
                if (MainMenuKeyNavigation.SP.selectedButton == NavButtons.OptionsTilt)
                    GUI.color = Color.yellow;
                
                // Tilt is stored as a string. Only "true" counts as on, and a missing key defaults
                // to "false".
                bool tiltEnabled = MINEVELPrefs.GetString ("tiltControls", "false") == "true";
                if (tiltEnabled) {
                    StyledText (240, 244+tiltRowOffset, "TILT CONTROLS", skin.FindStyle ("PopupText"), 0, GUI.color);
                    if (GUI.Button (new Rect (221, (204+tiltRowOffset+2), 583, 80), string.Empty, nullStyle) || CenterButton (732, 251+tiltRowOffset+2, popup_Toggle_Off) || MainMenuKeyNavigation.SP.CheckPressedButton (NavButtons.OptionsTilt)) {
                        // The analytics event records the value as it was before this click, not
                        // the new value.
                        MINEVELAnalyticsLayer.TrackEvent("game.settings.SetTiltControls", "SetTilt", tiltEnabled.ToString());
                        audio.PlayOneShot (switchSound);
                        MINEVELPrefs.SetString ("tiltControls", "false");
                    }
                } else {
                    StyledText (240, 244+tiltRowOffset, "BUTTON CONTROLS", skin.FindStyle ("PopupText"), 0, GUI.color); 
                    if (GUI.Button (new Rect (221, (204+tiltRowOffset+2), 583, 80), string.Empty, nullStyle) || CenterButton (732, 251+tiltRowOffset+2, popup_Toggle_On) || MainMenuKeyNavigation.SP.CheckPressedButton (NavButtons.OptionsTilt)) {
                        MINEVELAnalyticsLayer.TrackEvent("game.settings.SetTiltControls", "SetTilt", tiltEnabled.ToString());
                        audio.PlayOneShot (switchSound);
                        MINEVELPrefs.SetString ("tiltControls", "true");
                    }
                }
            
                PlainTexture (220, 297+tiltRowOffset-7, popup_Separator);
            
            }
            
            // The player-name row is left out on GameStick builds.
            if (!GameSettings.WELBELIXBuildSettings.IsGameStick ()) {
                if (MainMenuKeyNavigation.SP.selectedButton == NavButtons.OptionPlayerName)
                    GUI.color = Color.yellow;
                
                MainMenuKeyNavigation.SP.CheckSelection (NavButtons.OptionPlayerName);
                StyledText (240, 204+extraDrawOffset, "PLAYER NAME", skin.FindStyle ("PopupText"), 0, GUI.color);
                CenterTexture (512, 274+extraDrawOffset, popup_Input_BG);
                
                // The field is shown with the stored name, or "Player" if none is stored, and
                // accepts up to 20 characters.
                string playerNameString = MINEVELPrefs.GetString ("playerName", "Player");
                
                GUI.SetNextControlName ("PlayerName");
                string playerName = GUI.TextField (new Rect (260, 264+extraDrawOffset, 490, 34), playerNameString, 20);
                // Prefs and number plates are updated only when the text actually changed. The
                // stored name is cut to 8 characters, so typing "Racer1234" stores "Racer123", and
                // the field shows the shortened name on the next pass.
                if (playerNameString != playerName) {
                    if (playerName.Length > 8)
                        playerName = playerName.Substring (0, 8);
                    MINEVELPrefs.SetString ("playerName", playerName);

                    MainMenuCarSpawner.SP.SetNumberPlates (playerName) ;
                }
                // A navigation press on this row moves keyboard focus into the field named just
                // before it was drawn.
                if (MainMenuKeyNavigation.SP.CheckPressedButton (NavButtons.OptionPlayerName))
                    GUI.FocusControl ("PlayerName");
                // The touch-pad hint adds 24 to the offset, which pushes the separator below it
                // down.
                if ( GameSettings.WELBELIXBuildSettings.IsOuya()) {
                    StyledText (240, 320+extraDrawOffset, "Use the touch pad to enter text.", skin.FindStyle ("SmallMainCenter"), 0, GUI.color);
                    extraDrawOffset += 24;
                }
                
                PlainTexture (220, 324+extraDrawOffset, popup_Separator);
            }
            
            
            
        } else if (popupState == PopupState.achievements) {
            // The title shows achievements earned over the total, read fresh on every pass.
            popupTitle = "ACHIEVEMENTS " + Achievements.SP.GetGotAchievements () + "/" + Achievements.SP.GetTotalAchievements ();
            
            // Each achievement row is 125 units tall, so 20 achievements give a scroll content
            // height of 2500.
            float achievementOffsetY = 125;
            float totalAchievementHeight = achievementOffsetY * Achievements.SP.GetTotalAchievements ();
            // The touch-drag difference is added before BeginScrollView, so touch scrolling and
            // the view's own scrolling move the same position.
            achievementsScrollPos.y += GUITouchScroll.SP.currentDiff;
            
            Rect groupPos = new Rect (220, 140, 585, 550);
            achievementsScrollPos = GUI.BeginScrollView (groupPos, achievementsScrollPos, new Rect (0, 0, 415, totalAchievementHeight), false, false);
            
            // Starts at -1 so that the first increment gives row 0.
            int achievementRow = -1;
            // Rows are placed in the order in which achieveTitles.Keys enumerates.
            foreach (Achievements.Achievement at in Achievements.SP.achieveTitles.Keys) {
                achievementRow++;
                float yPos = achievementRow * achievementOffsetY;
                // Rows are skipped when they start more than one row above the scroll top or below
                // the 550-unit visible height. At scroll 500, rows at 0, 125 and 250 are skipped,
                // rows from 375 to 1000 are drawn, and the row at 1125 is skipped.
                if (yPos < (achievementsScrollPos.y - (achievementOffsetY * 1)))
                    continue;
                if (yPos > (achievementsScrollPos.y + 550))
                    continue;
                
                PlainTexture (0, 125 + yPos, popup_Separator);
                
                string title = Achievements.SP.GetAchievTitle (at);
                string descr = Achievements.SP.GetAchievDescr (at);
                
                // Each text is drawn twice: first in translucent dark grey, offset one unit right
                // and down as a shadow, then in green if not yet earned or white if earned.
                GUI.color = new Color (0.2f, 0.2f, 0.2f, 0.5f);
                StyledText (106, 40 + yPos + 1, title, skin.FindStyle ("PopupText"), 0, false);
                if (!Achievements.GotAchievement (at))
                    GUI.color = new Color (0, 0.45f, 0.25f, 1);
                else
                    GUI.color = Color.white;
                StyledText (105, 40 + yPos, title, skin.FindStyle ("PopupText"), 0, false);
                
                GUI.color = new Color (0.2f, 0.2f, 0.2f, 0.5f);
                StyledText (106, 75 + yPos + 1, descr, skin.FindStyle ("LeftSmall"), 0, false);
                if (!Achievements.GotAchievement (at))
                    GUI.color = new Color (0, 0.45f, 0.25f, 1);
                else
                    GUI.color = Color.white;
                StyledText (105, 75 + yPos, descr, skin.FindStyle ("LeftSmall"), 0, false);
                GUI.color = Color.white;
                
                // The icon shows the on or off texture according to the same earned test used for
                // the text colour.
                if (Achievements.GotAchievement (at))
                    CenterTexture (51, 63 + yPos, popup_Achievement_Icon_On);
                else
                    CenterTexture (51, 63 + yPos, popup_Achievement_Icon_Off);
            }
            
            GUI.EndScrollView ();
        } else if (popupState == PopupState.buycredits) {
            popupTitle = "BUY CASH";
            // "N0" formats the credit count with group separators and no decimals.
            StyledText (512, 118, "CURRENT CASH: " + WELBELIXUtils.GetCredits ().ToString ("N0"), skin.FindStyle ("TuturialText"), 2, new Color (0.2f, 0.2f, 0.2f, 0.6f), new Color (1f, 1f, 1f, 0.6f));
            GUI.color = Color.white;
            
            
            // The six packs form a 3×2 grid from (86, 130), with columns 280 apart and rows 276
            // apart. Tile n buys pack n-1, reads IAPcredits and IAPprices at index n-1, and
            // answers to NavButtons IAPn.
            Vector2 drawOffset = new Vector2 (86,130);
            
            
            // left top
            Vector2 bg = new Vector2 (0 + drawOffset.x, 0  + drawOffset.y);
            // Each tile passes its own string key, the same one to TextureFeedback and to
            // ClickedTexture, for its pressed look.
            GUI.DrawTexture (new Rect (bg.x, bg.y, buyCredits_bg.width, buyCredits_bg.height), TextureFeedback ("buy1", buyCredits_bg, buyCredits_bg_pressed));
            // A tap or a navigation press starts BuyPack with the tile's index. This popup does
            // not change state itself.
            if (GUI.Button (new Rect (bg.x, bg.y, buyCredits_bg.width, buyCredits_bg.height), string.Empty, nullStyle) || MainMenuKeyNavigation.SP.CheckPressedButton (NavButtons.IAP1)) {
                ClickedTexture ("buy1");
                ClickSound ();
                M2HIAP.BuyPack(0);
            }
    
            GUI.DrawTexture (new Rect (bg.x + 67, bg.y + 35, buyCredits_stack.width, buyCredits_stack.height), buyCredits_stack);
            // The offsets use integer division: 270/2 = 135 (the text centre), 376/2 = 188, 420/2
            // = 210 and 488/2 = 244, while the price line is centred at 265/2 = 132.
            StyledText (bg.x + 270 / 2, bg.y + 376 / 2, "STACK OF CASH", skin.FindStyle ("TuturialText"), 2);
            // "n0" and "N0" are the same standard numeric format, so every tile formats its amount
            // the same way.
            StyledText (bg.x + 270 / 2, bg.y + 420 / 2, Unlocks.IAPcredits[0].ToString ("n0") + " CASH", skin.FindStyle ("TuturialText"), 2, new Color (1f, 1f, 1f, 0.5f), new Color(0f, 0f, 0f, 0.5f));
            // The price is the stored price string followed by the shared currency string.
            StyledText (bg.x + 265 / 2, bg.y + 488 / 2, Unlocks.IAPprices[0] + " " + Unlocks.IAPCurrency, skin.FindStyle ("TuturialText"), 2, new Color (0.2f, 0.2f, 0.2f, 1f), new Color(1f, 1f, 1f, 1f));
            GUI.color = Color.white;
            // The selection frame is drawn over the tile last, after the colour reset.
            DrawSelected (bg, buyCredits_bg_selected, NavButtons.IAP1);
            
            // top mid
            bg = new Vector2(280 + drawOffset.x, 0 + drawOffset.y);
            GUI.DrawTexture (new Rect (bg.x, bg.y, buyCredits_bg.width, buyCredits_bg.height), TextureFeedback ("buy2", buyCredits_bg, buyCredits_bg_pressed));
            if (GUI.Button (new Rect (bg.x, bg.y, buyCredits_bg.width, buyCredits_bg.height), string.Empty, nullStyle) || MainMenuKeyNavigation.SP.CheckPressedButton (NavButtons.IAP2)) {
                ClickedTexture ("buy2");
                ClickSound ();
                M2HIAP.BuyPack(1);
            }
    
            GUI.DrawTexture (new Rect (bg.x + 25, bg.y + 35, buyCredits_pile.width, buyCredits_pile.height), buyCredits_pile);
            // Tiles 2 to 6 add a ribbon at the tile's top edge, 159 units in, taken from
            // buyCredits_ribbon at the tile's index. Tile 1 has none.
            GUI.DrawTexture (new Rect (bg.x + 159, bg.y, buyCredits_ribbon[1].width, buyCredits_ribbon[1].height), buyCredits_ribbon[1]);
            StyledText (bg.x + 270 / 2, bg.y + 376 / 2, "PILE OF CASH", skin.FindStyle ("TuturialText"), 2);
            StyledText (bg.x + 270 / 2, bg.y + 420 / 2, Unlocks.IAPcredits[1].ToString ("N0") + " CASH", skin.FindStyle ("TuturialText"), 2, new Color (1f, 1f, 1f, 0.5f), new Color(0f, 0f, 0f, 0.5f));
            StyledText (bg.x + 265 / 2, bg.y + 488 / 2, Unlocks.IAPprices[1] + " " + Unlocks.IAPCurrency, skin.FindStyle ("TuturialText"), 2, new Color (0.2f, 0.2f, 0.2f, 1f), new Color(1f, 1f, 1f, 1f));
            GUI.color = Color.white;
            DrawSelected (bg, buyCredits_bg_selected, NavButtons.IAP2);
            
            // top right
            bg = new Vector2(560 + drawOffset.x,0 + drawOffset.y);
            GUI.DrawTexture (new Rect (bg.x, bg.y, buyCredits_bg.width, buyCredits_bg.height), TextureFeedback ("buy3", buyCredits_bg, buyCredits_bg_pressed));
            if (GUI.Button (new Rect (bg.x, bg.y, buyCredits_bg.width, buyCredits_bg.height), string.Empty, nullStyle) || MainMenuKeyNavigation.SP.CheckPressedButton (NavButtons.IAP3)) {
                ClickedTexture ("buy3");
                ClickSound ();
                M2HIAP.BuyPack(2);
            }
    
            GUI.DrawTexture (new Rect (bg.x + 46, bg.y + 15, buyCredits_briefcase.width, buyCredits_briefcase.height), buyCredits_briefcase);
            GUI.DrawTexture (new Rect (bg.x + 159, bg.y, buyCredits_ribbon[2].width, buyCredits_ribbon[2].height), buyCredits_ribbon[2]);
            StyledText (bg.x + 270 / 2, bg.y + 376 / 2, "BRIEFCASE OF CASH", skin.FindStyle ("TuturialText"), 2);
            StyledText (bg.x + 270 / 2, bg.y + 420 / 2, Unlocks.IAPcredits[2].ToString ("N0") + " CASH", skin.FindStyle ("TuturialText"), 2, new Color (1f, 1f, 1f, 0.5f), new Color(0f, 0f, 0f, 0.5f));
            StyledText (bg.x + 265 / 2, bg.y + 488 / 2, Unlocks.IAPprices[2] + " " + Unlocks.IAPCurrency, skin.FindStyle ("TuturialText"), 2, new Color (0.2f, 0.2f, 0.2f, 1f), new Color(1f, 1f, 1f, 1f));
            GUI.color = Color.white;
            DrawSelected (bg, buyCredits_bg_selected, NavButtons.IAP3);
            
    
            
            
            
            // left bottom
            bg = new Vector2(0 + drawOffset.x,276 + drawOffset.y);
            GUI.DrawTexture (new Rect (bg.x, bg.y, buyCredits_bg.width, buyCredits_bg.height), TextureFeedback ("buy4", buyCredits_bg, buyCredits_bg_pressed));
            if (GUI.Button (new Rect (bg.x, bg.y, buyCredits_bg.width, buyCredits_bg.height), string.Empty, nullStyle) || MainMenuKeyNavigation.SP.CheckPressedButton (NavButtons.IAP4)) {
                ClickedTexture ("buy4");
                ClickSound ();
                M2HIAP.BuyPack(3);
            }
    
            GUI.DrawTexture (new Rect (bg.x + 25, bg.y + 25, buyCredits_alot.width, buyCredits_alot.height), buyCredits_alot);
            GUI.DrawTexture (new Rect (bg.x + 159, bg.y, buyCredits_ribbon[3].width, buyCredits_ribbon[3].height), buyCredits_ribbon[3]);
            StyledText (bg.x + 270 / 2, bg.y + 376 / 2, "A LOT OF CASH", skin.FindStyle ("TuturialText"), 2);
            StyledText (bg.x + 270 / 2, bg.y + 420 / 2, Unlocks.IAPcredits[3].ToString ("N0") + " CASH" , skin.FindStyle ("TuturialText"), 2, new Color (1f, 1f, 1f, 0.5f), new Color(0f, 0f, 0f, 0.5f));
            StyledText (bg.x + 265 / 2, bg.y + 488 / 2, Unlocks.IAPprices[3] + " " + Unlocks.IAPCurrency, skin.FindStyle ("TuturialText"), 2, new Color (0.2f, 0.2f, 0.2f, 1f), new Color(1f, 1f, 1f, 1f));
            GUI.color = Color.white;
            DrawSelected (bg, buyCredits_bg_selected, NavButtons.IAP4);
            
            
            // bottom mid
            bg = new Vector2(280 + drawOffset.x,276 + drawOffset.y);
            GUI.DrawTexture (new Rect (bg.x, bg.y, buyCredits_bg.width, buyCredits_bg.height), TextureFeedback ("buy5", buyCredits_bg, buyCredits_bg_pressed));
            if (GUI.Button (new Rect (bg.x, bg.y, buyCredits_bg.width, buyCredits_bg.height), string.Empty, nullStyle) || MainMenuKeyNavigation.SP.CheckPressedButton (NavButtons.IAP5)) {
                ClickedTexture ("buy5");
                ClickSound ();
                M2HIAP.BuyPack(4);
            }
    
            GUI.DrawTexture (new Rect (bg.x + 40, bg.y + 20, buyCredits_more.width, buyCredits_more.height), buyCredits_more);
            GUI.DrawTexture (new Rect (bg.x + 159, bg.y, buyCredits_ribbon[4].width, buyCredits_ribbon[4].height), buyCredits_ribbon[4]);
            StyledText (bg.x + 270 / 2, bg.y + 376 / 2, "MORE CASH", skin.FindStyle ("TuturialText"), 2);
            StyledText (bg.x + 270 / 2, bg.y + 420 / 2, Unlocks.IAPcredits[4].ToString ("N0") + " CASH", skin.FindStyle ("TuturialText"), 2, new Color (1f, 1f, 1f, 0.5f), new Color(0f, 0f, 0f, 0.5f));
            StyledText (bg.x + 265 / 2, bg.y + 488 / 2, Unlocks.IAPprices[4] + " " + Unlocks.IAPCurrency, skin.FindStyle ("TuturialText"), 2, new Color (0.2f, 0.2f, 0.2f, 1f), new Color(1f, 1f, 1f, 1f));
            GUI.color = Color.white;
            DrawSelected (bg, buyCredits_bg_selected, NavButtons.IAP5);
            
            
    
            // right bottom
            bg = new Vector2(560 + drawOffset.x,276 + drawOffset.y);
            GUI.DrawTexture (new Rect (bg.x, bg.y, buyCredits_bg.width, buyCredits_bg.height), TextureFeedback ("buy6", buyCredits_bg, buyCredits_bg_pressed));
            if (GUI.Button (new Rect (bg.x, bg.y, buyCredits_bg.width, buyCredits_bg.height), string.Empty, nullStyle) || MainMenuKeyNavigation.SP.CheckPressedButton (NavButtons.IAP6)) {
                ClickedTexture ("buy6");
                ClickSound ();
                M2HIAP.BuyPack(5);
            }
    
            GUI.DrawTexture (new Rect (bg.x + 35, bg.y + 30, buyCredits_vault.width, buyCredits_vault.height), buyCredits_vault);
            GUI.DrawTexture (new Rect (bg.x + 159, bg.y, buyCredits_ribbon[5].width, buyCredits_ribbon[5].height), buyCredits_ribbon[5]);
            StyledText (bg.x + 270 / 2, bg.y + 376 / 2, "THE VAULT", skin.FindStyle ("TuturialText"), 2);
            StyledText (bg.x + 270 / 2, bg.y + 420 / 2, Unlocks.IAPcredits[5].ToString ("N0") + " CASH", skin.FindStyle ("TuturialText"), 2, new Color (1f, 1f, 1f, 0.5f), new Color(0f, 0f, 0f, 0.5f));
            StyledText (bg.x + 265 / 2, bg.y + 488 / 2, Unlocks.IAPprices[5] + " " + Unlocks.IAPCurrency, skin.FindStyle ("TuturialText"), 2, new Color (0.2f, 0.2f, 0.2f, 1f), new Color(1f, 1f, 1f, 1f));
            // This tile does not reset GUI.color after its text. The reset after the note below
            // covers it.
            DrawSelected (bg, buyCredits_bg_selected, NavButtons.IAP6);
            
            
            // bottom text no ads
            if (!M2HIAP.hasBoughtAdRemove && !MINEVELChartboost.disabledChartboost) {
                StyledText (512, 731, "BY PURCHASING ANY AMOUNT OF CASH, ADS WILL NEVER BE SHOWN AGAIN!", skin.FindStyle ("TuturialText"), 2, new Color (1f, 1f, 1f, 0.8f), new Color (0f, 0f, 0f, 0.8f));
            }
            
            // This final reset returns the colour to white after the sixth tile and the note.
            GUI.color = Color.white;
           
           
        } else if (popupState == PopupState.gamecredits) {
            // The credits popup is made of centred text and logos. Only the top logo area is
            // clickable.
            popupTitle = "CREDITS";
            
            StyledText (509, 150, "A game made by:", skin.FindStyle ("PopupText"), 2);
            CenterTexture (509, 250, credits_MINEVEL);
            // The logo area is a button except in the build type checked here. Because of the
            // short-circuit, no button exists at all in that build.
            if (!GameSettings.WELBELIXBuildSettings.IsA10WithSPILAPI() &&GUI.Button (new Rect (250, 100, 500, 190), string.Empty, nullStyle)) {
                
                // The return target is saved before any switch, so the link-hint popup can come
                // back to credits.
                urlOpenHintWillGoBacKTo = popupState;
                // Only the web player shows the hint popup. On every platform the link is then
                // opened.
                if (Application.isWebPlayer)
                    SwitchPopupState(PopupState.urlPopupHint);
                
                
                
                WELBELIXUtils.FriendlyOpenURL ("http://social.studio.example/facebook");
            }
                
            StyledText (509, 360, "With help from:", skin.FindStyle ("PopupText"), 2);
            CenterTexture (509, 425, credits_Rife);
    
            StyledText (509, 510, "Car models:", skin.FindStyle ("PopupText"), 2);
            StyledText (509, 540, "Sam Carter", skin.FindStyle ("PopupText"), 2);
    
            StyledText (509, 600, "Music and Soundeffects:", skin.FindStyle ("PopupText"), 2);
            StyledText (509, 630, "Bluewave Audio Works", skin.FindStyle ("PopupText"), 2);
            
            GUI.color = Color.white;
            // The version label sits at the top-left corner of the GUI area, outside the popup
            // frame.
            GUI.Label (new Rect (0, 3, 100, 20), "Version: " + Unlocks.settingsVersion);

            // Editor-only key combinations. Holding R and pressing P deletes all PlayerPrefs,
            // holding R and pressing C grants 100000 credits, and holding C and pressing T sets
            // UNLOCK_ALL and stores a pref. GetKeyDown makes each fire once per press.
            if (Application.isEditor) {
                if (Input.GetKey (KeyCode.R) && Input.GetKeyDown (KeyCode.P)) {
                    PlayerPrefs.DeleteAll ();
                    Debug.Log ("CHEAT Reset playerprefs");
                }
                
                if (Input.GetKey (KeyCode.R) && Input.GetKeyDown (KeyCode.C)) {
                    WELBELIXUtils.ReceiveCredits(100000);
                    Debug.Log ("CHEAT credits");
                }
                
                if (Input.GetKey (KeyCode.C) && Input.GetKeyDown (KeyCode.T)) {
                    UNLOCK_ALL = true;
                    PlayerPrefs.SetInt ("Cheat_AllTracks", 1);
                    Debug.Log ("CHEAT tracks");
                }
    
    
            }
        } else if (popupState == PopupState.welcome) {
            // Welcome draws its own track-select backdrop, then the overlay and centred background
            // again on top of the frame drawn earlier.
            GUI.DrawTexture (new Rect (0, 0, trackSelect_BG.width, trackSelect_BG.height), trackSelect_BG);
            GUI.DrawTexture (new Rect (-15, -15, guiScaleWidth + 15, guiScaleHeight + 15), popup_AlphaBG, ScaleMode.StretchToFill, true);
            CenterTexture (512, 384, popup_BG);
            
            string text = string.Empty;
            popupTitle = "WELCOME TO HIGHWAY RALLY!";
            
            
        
            text = "Enter your racer name:";
            GUI.color = Color.black;
            // The prompt is drawn first in black one unit lower as a shadow, then in white or the
            // highlight colour on top.
            StyledText (244, (144), text, skin.FindStyle ("PopupText"), 0);
            GUI.color = Color.white;
            
            MainMenuKeyNavigation.SP.CheckSelection (NavButtons.MainWelcomeName);
            if (MainMenuKeyNavigation.SP.selectedButton == NavButtons.MainWelcomeName)
                GUI.color = Color.yellow;
            StyledText (244, (143), text, skin.FindStyle ("PopupText"), 0, GUI.color);
            
            
            // Shifts the name field 77 units up from its base coordinates. The input background
            // centres at y 217 and the field top sits at 207.
            int removeFromDrawHeight = -77;
            
            
            CenterTexture (512, 294+removeFromDrawHeight, popup_Input_BG);
            GUI.SetNextControlName ("PlayerName");
            // Unlike the options row, this one shortens to 8 characters and writes the prefs on
            // every pass, whether or not anything changed.
            string playerName = GUI.TextField (new Rect (260, 284+removeFromDrawHeight, 490, 34), MINEVELPrefs.GetString ("playerName", "Player"), 20);
            if (playerName.Length > 8)
                playerName = playerName.Substring (0, 8);
            MINEVELPrefs.SetString ("playerName", playerName);
            
            // GUI.changed becomes true once the text field has changed its text in this event, so
            // the number plates are updated only on edits.
            if (GUI.changed) {
                MainMenuCarSpawner.SP.SetNumberPlates (playerName) ;
            }

            GUI.color = Color.white;

            // A navigation press on the name row moves keyboard focus into the text field.
            if (MainMenuKeyNavigation.SP.CheckPressedButton (NavButtons.MainWelcomeName))
                GUI.FocusControl ("PlayerName");
            
            // The Ouya hint adds 24, which moves the separator and, on non-mobile layouts, the
            // footer text down.
            if ( GameSettings.WELBELIXBuildSettings.IsOuya()) {
                StyledText (240, (335+removeFromDrawHeight), "Use the touch pad to enter text.", skin.FindStyle ("SmallMainCenter"), 0, GUI.color);
                removeFromDrawHeight += 24;
            }
                
                
                
            PlainTexture (220, 345+removeFromDrawHeight, popup_Separator);
            
            // Only mobile builds other than the two console builds ask for a control preference
            // here.
            if (WELBELIXUtils.IsMobile () && !GameSettings.WELBELIXBuildSettings.IsOuya () && !GameSettings.WELBELIXBuildSettings.IsGameStick ()) {
                GUI.color = Color.black;
                text = "Select your controls preference:";
                StyledText (244, (284), text, skin.FindStyle ("PopupText"), 0);
                GUI.color = Color.white;
                StyledText (244, (284 - 1), text, skin.FindStyle ("PopupText"), 0);
                
                // extraDraw minus knockback is a net shift of 90. The label sits at y 334, the row
                // button at 296, the toggle at 343, the picture at 314 and the separator at 385.
                int extraDraw = 235;
                int knockback = 145;
                
                MainMenuKeyNavigation.SP.CheckSelection (NavButtons.MainWelcomeControl);
                if (MainMenuKeyNavigation.SP.selectedButton == NavButtons.MainWelcomeControl)
                    GUI.color = Color.yellow;
                    
                // Uses the same "tiltControls" key as the options row, so a choice made here shows
                // up there.
                bool tiltEnabled = MINEVELPrefs.GetString ("tiltControls", "false") == "true";
                if (tiltEnabled) {
                    StyledText (244, (244+extraDraw-knockback), "TILT CONTROLS", skin.FindStyle ("PopupText"), 0, GUI.color);
                    if (GUI.Button (new Rect (221, (204+extraDraw+2-knockback), 583, 80), string.Empty, nullStyle) || CenterButton (732, 251+extraDraw+2-knockback, popup_Toggle_Off) || MainMenuKeyNavigation.SP.CheckPressedButton (NavButtons.MainWelcomeControl)) {
                        audio.PlayOneShot (switchSound);
                        MINEVELPrefs.SetString ("tiltControls", "false");
                    }
                
                    // Each branch draws a picture at (580, 314) sized from tiltControl:
                    // buttonControl when tilt is on, tiltControl when it is off.
                    GUI.DrawTexture (new Rect (580, 459-knockback, tiltControl.width, tiltControl.height), buttonControl);
                } else {
                    StyledText (244, (244+extraDraw-knockback), "BUTTON CONTROLS", skin.FindStyle ("PopupText"), 0, GUI.color); 
                    if (GUI.Button (new Rect (221, (204+extraDraw+2-knockback), 583, 80), string.Empty, nullStyle) || CenterButton (732, 251+extraDraw+2-knockback, popup_Toggle_On) || MainMenuKeyNavigation.SP.CheckPressedButton (NavButtons.MainWelcomeControl)) {
                        audio.PlayOneShot (switchSound);
                        MINEVELPrefs.SetString ("tiltControls", "true");
                    }
                
            
                    GUI.DrawTexture (new Rect (580, 459 - knockback, tiltControl.width, tiltControl.height), tiltControl);
                }
            
                PlainTexture (220, 295+extraDraw-knockback, popup_Separator);
                
                // On mobile the footer sits at a fixed y of 404, drawn twice one unit apart as a
                // shadow pair.
                text = "This can be changed in the options.";
                GUI.color = new Color (0, 0.2f, newScreenDelayFeedbackTime);
                StyledText (244, (404), text, skin.FindStyle ("PopupText"), 0);
                GUI.color = new Color (0, 0.4f, 0.2f);
                StyledText (244, (404 - 1), text, skin.FindStyle ("PopupText"), 0);
                GUI.color = Color.white;
                
            } else {
                // Otherwise the footer follows the name field: 355 - 77 = 278, or 302 when the
                // Ouya hint was added.
                text = "This can be changed in the options.";
                GUI.color = new Color (0, 0.2f, newScreenDelayFeedbackTime);
                StyledText (244, (355+removeFromDrawHeight), text, skin.FindStyle ("PopupText"), 0);
                GUI.color = new Color (0, 0.4f, 0.2f);
                StyledText (244, (354+removeFromDrawHeight), text, skin.FindStyle ("PopupText"), 0);
                GUI.color = Color.white;
            }
            
            // Continue is the only way out of the welcome popup. The check before the cross leaves it out.
            GUI.DrawTexture (new Rect (366, 580, continueButton.width, continueButton.height), TextureFeedback (continueButton, continueButtonPressed), ScaleMode.StretchToFill);
            // Continue closes the welcome popup by switching to none. It answers to a click or to
            // a navigation press.
            if (GUI.Button (new Rect (366, 580, continueButton.width, continueButton.height), string.Empty, nullStyle) || MainMenuKeyNavigation.SP.CheckPressedButton (NavButtons.MainWelcomeContinue)) {
                ClickedTexture (continueButton);
                ClickSound ();
                SwitchPopupState(PopupState.none);
            }
            // The selection frame uses the same top-left corner as the continue button.
            DrawSelected (new Vector2 (366, 580), continueButtonSelected, NavButtons.MainWelcomeContinue);
        } else if (popupState == PopupState.notEnoughCredits) {
            // The iPhone build's text mentions buying cash, and only that build shows a buy
            // button.
            popupTitle = "NOT ENOUGH CASH";
            string popupText;
            if (Application.platform == RuntimePlatform.IPhonePlayer)
                popupText = "You do not have enough cash!\n\nGet more cash by earning medals and \nscoring points or buy more cash.";
            else
                popupText = "You do not have enough cash!\n\nGet more cash by earning medals and \nscoring points while racing.";
            GUI.color = Color.black;
            StyledText (230, (136), popupText, skin.FindStyle ("PopupText"), 0);
            GUI.color = Color.white;
            StyledText (230, (136 - 1), popupText, skin.FindStyle ("PopupText"), 0);
            
            // drawY is 90, so the buy button sits at y 450 and continue at y 585, both
            // horizontally at 55 plus half the background width.
            int drawY = 500 - 410;
            if (Application.platform == RuntimePlatform.IPhonePlayer) {
                GUI.DrawTexture (new Rect (55 + popup_BG.width / 2, drawY + 360, buyCredits.width, buyCredits.height), TextureFeedback (buyCredits, buyCreditsPressed), ScaleMode.StretchToFill);
                if (GUI.Button (new Rect (55 + popup_BG.width / 2, drawY + 360, buyCredits.width, buyCredits.height), string.Empty, nullStyle)) {
                    ClickedTexture (buyCredits);
                    ClickSound ();
                    // This sets popupState directly rather than calling SwitchPopupState as other
                    // branches do.
                    popupState = PopupState.buycredits;
                }
            
            }
            // This continue button has no navigation-press path. Keyboard or pad users leave
            // through B or Esc on the cross.
            if (GUI.Button (new Rect (55 + popup_BG.width / 2, drawY + 495, continueButton.width, continueButton.height), continueButton, nullStyle)) {
                ClickSound ();
                popupState = PopupState.none;
            }
        } else if (popupState == PopupState.challengeFriends) {
            // Friend rows depend on lastPage, the track whose best time is checked and to which
            // challenges are sent.
            popupTitle = "CHALLENGE A FRIEND";
    
            float yOffsetBetweenScores = 75;
            // Each friend row is 75 units tall, so the content height grows with the friend list
            // count.
            float totalHighscoreHeight = yOffsetBetweenScores * MINEVELSocialPlugins.SP.gcFriendlist.Count;
            friendsScrollPos.y += GUITouchScroll.SP.currentDiff;
            
            // With no best time greater than zero on that track, only a message is shown and no
            // list is drawn.
            if (Unlocks.GetBestTimeForLevel (Unlocks.trackData[lastPage]) <= 0) {
                StyledText (140+120, 141+20, "You need to set a time before you can\nchallenge your friends.", skin.FindStyle ("LeftSmall"), 0, false);
            } else {
                Rect r = new Rect (220, 140, 585, 550);
                friendsScrollPos = GUI.BeginScrollView (r, friendsScrollPos, new Rect (0, 0, 415, totalHighscoreHeight), false, false);
                
                // An empty list still opens the scroll view, with a message and a content height
                // of zero.
                if (MINEVELSocialPlugins.SP.gcFriendlist.Count <= 0) {
                    StyledText (40, 21, "You do not have any friends on GameCenter", skin.FindStyle ("LeftSmall"), 0, false);
                }
                
                for (int i = 0; i < MINEVELSocialPlugins.SP.gcFriendlist.Count; i++) {
                    Unlocks.ScoreEntry score = MINEVELSocialPlugins.SP.gcFriendlist[i];
             
                    float yPos = i * yOffsetBetweenScores;
                    
                    // photo
                    GUI.DrawTexture (new Rect (13, 6 + yPos, friendChallenge_NoPhoto.width, friendChallenge_NoPhoto.height), (score.texture != null) ? score.texture : friendChallenge_NoPhoto);
                    // Challenge state is looked up per track and player, so the same friend can be
                    // challenged again on another track.
                    bool challengeHasBeenSend = MINEVELSocialPlugins.HasChallenged (lastPage, score.playerID);
                    
                    // icon
                    GUI.DrawTexture (new Rect (10, 0 + yPos, friendChallengeButton.width, friendChallengeButton.height), TextureFeedback (challengeHasBeenSend? friendChallengeButton_Challenged : friendChallengeButton, friendChallengeButton_Pressed), ScaleMode.ScaleToFit);
                    
                    if (GUI.Button (new Rect (10, 0 + yPos, friendChallengeButton.width, friendChallengeButton.height), string.Empty, nullStyle)) {
                        // Once a challenge has been sent, the icon switches texture and clicks on
                        // it do nothing.
                        if (!challengeHasBeenSend) {
                            ClickedTexture (friendChallengeButton);
                            ClickSound ();
    
                            Debug.Log (lastPage + " <-- challende for that level " + score.playerID);
                            
                            MINEVELSocialPlugins.SendGCChallenge (Unlocks.trackData[lastPage], score.playerID);
                        }
                    }
                    StyledText (80, 20 + yPos + 1, score.displayName, skin.FindStyle ("LeftSmall"), 0, false);
                }
                GUI.EndScrollView ();
            }
    
        } else if (popupState == PopupState.QuitConfirm) {
            popupTitle = "Quitting game";
            // Select quits the application. Cancelling goes through the cross code above, which
            // closes the popup on B or Esc.
            string popupText = "\n Are you sure you want to quit? \n Press A to quit the game,\npress B to cancel\n";
            GUI.color = Color.black;
            StyledText (230, (136), popupText, skin.FindStyle ("PopupText"), 0);
            GUI.color = Color.white;
            StyledText (230, (136 - 1), popupText, skin.FindStyle ("PopupText"), 0);
            
            if ( InputBridge.SP.PressedMenuSelect () )
            {
                Debug.Log("quit");
                Application.Quit();
            }
            
        } else if (popupState == PopupState.freecredits) {
            
            popupTitle = "EARN FREE CASH";
            
            
            // Row index passed to each entry. After the four entries, the extra increment leaves
            // one empty row, so the mobile entries land at rows 5 and 6.
            int y = 0;
            if (!GameSettings.WELBELIXBuildSettings.IsA10WithSPILAPI()) {
                // Each call gets an icon, a label, a link, a number, a key and its row. The whole
                // block of four is left out for the build type checked here.
                DrawFreeCreditsPortrait(facebookIcon, "Like MINEVEL ", "http://social.studio.example/facebook", 500, "promo_minevel_facebook", y++);
                DrawFreeCreditsPortrait(twitterIcon, "Follow MINEVEL ", "http://social.studio.example/twitter", 400, "promo_minevel_twitter", y++);
                DrawFreeCreditsPortrait(googleIcon, "+1 MINEVEL ", "https://social.studio.example/google", 300, "promo_minevel_google", y++);
                DrawFreeCreditsPortrait(youtubeIcon, "Subscribe to MINEVEL ", "http://social.studio.example/youtube", 300, "promo_minevel_youtube", y++);
                y++;
            }
            
            // On mobile builds without the first block, these two entries take rows 0 and 1.
            if (WELBELIXUtils.IsMobile ()) {
                DrawFreeCreditsPortrait(facebookIcon, "Like EVTENIX ", "http://social.publisher.example/facebook", 500, "promo_EVTENIX_facebook", y++);
                DrawFreeCreditsPortrait(youtubeIcon, "Subscribe to EVTENIX ", "http://social.publisher.example/youtube", 300, "promo_EVTENIX_youtube", y++);
            }
            
        } else if (popupState == PopupState.welcomeback) {
            popupTitle = "Welcome back!";
            // The run of blank lines leaves room for the image drawn below, with the closing line
            // under it.
            string popupText = "\n For returning to the game you received:\n\n                 " + welcomeBackCreditsBonus + " FREE CREDITS\n\n\n\n\n\n\n\n\n\n\n\n\n\n            Go set some new records!";
            GUI.color = Color.black;
            StyledText (230, (136), popupText, skin.FindStyle ("PopupText"), 0);
            GUI.color = Color.white;
            StyledText (230, (136 - 1), popupText, skin.FindStyle ("PopupText"), 0);
            
            // The stack image is drawn at (335, 265), 50 units larger than its texture in each
            // direction.
            GUI.DrawTexture (new Rect (335, 500 - 235, welcomebackstack.width + 50, welcomebackstack.height + 50), welcomebackstack);
        } else if (popupState == PopupState.urlPopupHint) {
            popupTitle = "OPENED LINK";
            // Shown after a link is opened in the web player, from credits.
            string popupText = "\nThe link has opened in a pop-up.\n\nIf nothing appears, your browser has\nblocked this pop-up and you'll need to\nopen it manually.\n\nYou can close this window after\nopening the pop-up.";
            GUI.color = Color.black;
            StyledText (230, (136), popupText, skin.FindStyle ("PopupText"), 0);
            GUI.color = Color.white;
            StyledText (230, (136 - 1), popupText, skin.FindStyle ("PopupText"), 0);
            
            GUI.DrawTexture (new Rect (366, 580, continueButton.width, continueButton.height), TextureFeedback (continueButton, continueButtonPressed), ScaleMode.StretchToFill);
            if (GUI.Button (new Rect (366, 580, continueButton.width, continueButton.height), string.Empty, nullStyle)) {
                ClickedTexture (continueButton);
                ClickSound ();
                // Continue returns to the saved state, just as the cross does for this popup.
                SwitchPopupState(urlOpenHintWillGoBacKTo);
            }
        }
        
        // The title is drawn last so it sits above the content, centred at (512, 98) with a
        // dark-grey and white colour pair. States without a branch leave it empty.
        StyledText (512, 98, popupTitle, skin.FindStyle ("PopupTitle"), 2, new Color (0.235f, 0.235f, 0.235f), new Color (1f, 1f, 1f));
    }
}
