/*
 * Drives keyboard, gamepad and Ouya d-pad navigation across menu buttons identified by NavButtons
 * values. Awake fills a fixed neighbour table for each button. Update turns this frame's input
 * into one-frame presses, moves selectedButton through that table and records a confirm press in
 * pressedButton. Each visible button is expected to call CheckSelection every frame so the class
 * can tell whether the selected button is on screen, and to call CheckPressedButton to claim a
 * confirm press. After each move, a coroutine waits for that proof; if it does not come, the
 * coroutine keeps moving or steps back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class MainMenuKeyNavigation : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the latest instance; other code reaches the navigator through it.
    /// </summary>
    public static MainMenuKeyNavigation SP;

    /// <summary>
    /// Button currently highlighted. NONE means no screen has claimed focus yet, and Update then
    /// skips all navigation.
    /// </summary>
    public NavButtons selectedButton;
    /// <summary>
    /// Set by CheckSelection when the selected button reports in. Reset to false on every
    /// player-driven move, so VerifyMove can see whether the new target is actually drawn.
    /// </summary>
    public bool selectedButIsAlive = false;
    /// <summary>
    /// Latched by Return or JoyStickA. It is held until CheckPressedButton claims it for the
    /// matching button or a later press replaces it.
    /// </summary>
    public NavButtons pressedButton;
    /// <summary>
    /// Holds the new selection for one Update after the selection changes, and NONE otherwise.
    /// </summary>
    public NavButtons movedButtonLastFrame;
    /// <summary>
    /// Selection seen at the end of the previous Update, used to detect changes.
    /// </summary>
    private NavButtons lastButton;

    /// <summary>
    /// Neighbour entry for one button: where each arrow leads (NONE for no move), and whether the
    /// button takes focus when nothing is selected.
    /// </summary>
    private class KeyInfo
    {
        public NavButtons up;
        public NavButtons down;
        public NavButtons left;
        public NavButtons right;
        public bool defaultSelected;
        public KeyInfo(NavButtons up, NavButtons down, NavButtons left, NavButtons right, bool selected)
        {
            this.up = up;
            this.down = down;
            this.left = left;
            this.right = right;
            this.defaultSelected = selected;
        }
    }

    /// <summary>
    /// Every button that can be selected or that calls CheckSelection needs an entry, since lookups
    /// use the indexer and throw for missing keys.
    /// </summary>
    private Dictionary<NavButtons, KeyInfo> navs;

    void Awake()
    {
        SP = this;

        navs = new Dictionary<NavButtons, KeyInfo>();

        // Welcome screen is a vertical column; Continue takes focus by default.
        navs.Add(NavButtons.MainWelcomeName, new KeyInfo(NavButtons.NONE, NavButtons.MainWelcomeControl, NavButtons.NONE, NavButtons.NONE, false));
        navs.Add(NavButtons.MainWelcomeControl, new KeyInfo(NavButtons.MainWelcomeName, NavButtons.MainWelcomeContinue, NavButtons.NONE, NavButtons.NONE, false));
        navs.Add(NavButtons.MainWelcomeContinue, new KeyInfo(NavButtons.MainWelcomeControl, NavButtons.NONE, NavButtons.NONE, NavButtons.NONE, true));

        // Main screen: MainFreeCredits also reaches MainPlay with left. The bottom row Options,
        // Leaderboards, Achievements, MoreGames is linked left to right, and up from any of them
        // returns to MainQuit.
        navs.Add(NavButtons.MainCredits, new KeyInfo(NavButtons.NONE, NavButtons.MainFreeCredits, NavButtons.NONE, NavButtons.NONE, false));
        navs.Add(NavButtons.MainFreeCredits, new KeyInfo(NavButtons.MainCredits, NavButtons.MainPlay, NavButtons.MainPlay, NavButtons.NONE, false));
        navs.Add(NavButtons.MainPlay, new KeyInfo(NavButtons.MainFreeCredits, NavButtons.MainQuit, NavButtons.NONE, NavButtons.MainFreeCredits, true));
        navs.Add(NavButtons.MainQuit, new KeyInfo(NavButtons.MainPlay, NavButtons.MainOptions, NavButtons.NONE, NavButtons.NONE, false));
        navs.Add(NavButtons.MainOptions, new KeyInfo(NavButtons.MainQuit, NavButtons.NONE, NavButtons.NONE, NavButtons.MainLeaderboards, false));
        navs.Add(NavButtons.MainLeaderboards, new KeyInfo(NavButtons.MainQuit, NavButtons.NONE, NavButtons.MainOptions, NavButtons.MainAchievements, false));
        navs.Add(NavButtons.MainAchievements, new KeyInfo(NavButtons.MainQuit, NavButtons.NONE, NavButtons.MainLeaderboards, NavButtons.MainMoreGames, false));
        navs.Add(NavButtons.MainMoreGames, new KeyInfo(NavButtons.MainQuit, NavButtons.NONE, NavButtons.MainAchievements, NavButtons.NONE, false));

        // Options and free-credits lists wrap: down from the last entry returns to the first, and
        // up from the first goes to the last.
        navs.Add(NavButtons.OptionsSound, new KeyInfo(NavButtons.OptionPlayerName, NavButtons.OptionsMusic, NavButtons.NONE, NavButtons.NONE, true));
        navs.Add(NavButtons.OptionsMusic, new KeyInfo(NavButtons.OptionsSound, NavButtons.OptionsTilt, NavButtons.NONE, NavButtons.NONE, false));
        navs.Add(NavButtons.OptionsTilt, new KeyInfo(NavButtons.OptionsMusic, NavButtons.OptionPlayerName, NavButtons.NONE, NavButtons.NONE, false));
        navs.Add(NavButtons.OptionPlayerName, new KeyInfo(NavButtons.OptionsTilt, NavButtons.OptionsSound, NavButtons.NONE, NavButtons.NONE, false));

        navs.Add(NavButtons.FreeCreditsMINEVEL1, new KeyInfo(NavButtons.FreeCreditsEVTENIX2, NavButtons.FreeCreditsMINEVEL2, NavButtons.NONE, NavButtons.NONE, true));
        navs.Add(NavButtons.FreeCreditsMINEVEL2, new KeyInfo(NavButtons.FreeCreditsMINEVEL1, NavButtons.FreeCreditsMINEVEL3, NavButtons.NONE, NavButtons.NONE, false));
        navs.Add(NavButtons.FreeCreditsMINEVEL3, new KeyInfo(NavButtons.FreeCreditsMINEVEL2, NavButtons.FreeCreditsMINEVEL4, NavButtons.NONE, NavButtons.NONE, false));
        navs.Add(NavButtons.FreeCreditsMINEVEL4, new KeyInfo(NavButtons.FreeCreditsMINEVEL3, NavButtons.FreeCreditsEVTENIX1, NavButtons.NONE, NavButtons.NONE, false));
        navs.Add(NavButtons.FreeCreditsEVTENIX1, new KeyInfo(NavButtons.FreeCreditsMINEVEL4, NavButtons.FreeCreditsEVTENIX2, NavButtons.NONE, NavButtons.NONE, false));
        navs.Add(NavButtons.FreeCreditsEVTENIX2, new KeyInfo(NavButtons.FreeCreditsEVTENIX1, NavButtons.FreeCreditsMINEVEL1, NavButtons.NONE, NavButtons.NONE, false));

        // Car and track screens mark both Next/Start and Back as default; whichever first calls
        // CheckSelection while nothing is selected wins.
        navs.Add(NavButtons.CarNext, new KeyInfo(NavButtons.NONE, NavButtons.CarBuy, NavButtons.CarBack, NavButtons.NONE, true));
        navs.Add(NavButtons.CarBack, new KeyInfo(NavButtons.NONE, NavButtons.CarBuy, NavButtons.NONE, NavButtons.CarNext, true));
        navs.Add(NavButtons.CarBuy, new KeyInfo(NavButtons.CarNext, NavButtons.CarNitro, NavButtons.CarBack, NavButtons.CarNitro, false));
        navs.Add(NavButtons.CarNitro, new KeyInfo(NavButtons.CarNext, NavButtons.CarUnlockCar, NavButtons.CarBuy, NavButtons.NONE, false));
        navs.Add(NavButtons.CarUpgrade1, new KeyInfo(NavButtons.CarNitro, NavButtons.NONE, NavButtons.NONE, NavButtons.CarUpgrade2, false));
        navs.Add(NavButtons.CarUpgrade2, new KeyInfo(NavButtons.CarNitro, NavButtons.NONE, NavButtons.CarUpgrade1, NavButtons.CarUpgrade3, false));
        navs.Add(NavButtons.CarUpgrade3, new KeyInfo(NavButtons.CarNitro, NavButtons.NONE, NavButtons.CarUpgrade2, NavButtons.NONE, false));
        navs.Add(NavButtons.CarUnlockCar, new KeyInfo(NavButtons.CarBuy, NavButtons.CarUpgrade1, NavButtons.NONE, NavButtons.NONE, false));

        navs.Add(NavButtons.TrackStart, new KeyInfo(NavButtons.NONE, NavButtons.TrackBuy, NavButtons.TrackBack, NavButtons.NONE, true));
        navs.Add(NavButtons.TrackBack, new KeyInfo(NavButtons.NONE, NavButtons.TrackBuy, NavButtons.NONE, NavButtons.TrackStart, true));
        navs.Add(NavButtons.TrackBuy, new KeyInfo(NavButtons.TrackStart, NavButtons.TrackUnlockTrack, NavButtons.TrackBack, NavButtons.TrackStart, false));
        navs.Add(NavButtons.TrackUnlockTrack, new KeyInfo(NavButtons.TrackBuy, NavButtons.NONE, NavButtons.NONE, NavButtons.NONE, false));

        // Purchase grid of two columns, with odd entries on the left and even on the right; up and
        // down move by two.
        navs.Add(NavButtons.IAP1, new KeyInfo(NavButtons.NONE, NavButtons.IAP3, NavButtons.NONE, NavButtons.IAP2, true));
        navs.Add(NavButtons.IAP2, new KeyInfo(NavButtons.NONE, NavButtons.IAP4, NavButtons.IAP1, NavButtons.NONE, false));
        navs.Add(NavButtons.IAP3, new KeyInfo(NavButtons.IAP1, NavButtons.IAP5, NavButtons.NONE, NavButtons.IAP4, false));
        navs.Add(NavButtons.IAP4, new KeyInfo(NavButtons.IAP2, NavButtons.IAP6, NavButtons.IAP3, NavButtons.NONE, false));
        navs.Add(NavButtons.IAP5, new KeyInfo(NavButtons.IAP3, NavButtons.NONE, NavButtons.NONE, NavButtons.IAP6, false));
        navs.Add(NavButtons.IAP6, new KeyInfo(NavButtons.IAP4, NavButtons.NONE, NavButtons.IAP5, NavButtons.NONE, false));
    }

    public bool pressedA;
    public bool pressedB;
    public bool pressedEsc;
    public bool pressedX;
    public bool pressedY;
    public bool pressedRightBack, pressedLeftBack;
    bool wasUsingGas = false, wasUsingBrake = false;
    bool wasJoyUp, wasJoyDown, wasJoyLeft, wasJoyRight;
    public bool joyUpPressed;
    public bool joyDownPressed;
    public bool joyLeftPressed;
    public bool joyRightPressed;

    void Update()
    {
        // Button and key reads below are true only on the frame the input goes down.
        pressedA = Input.GetButtonDown("JoyStickA");
        pressedB = Input.GetButtonDown("JoyStickB");
        pressedX = Input.GetButtonDown("JoyStickX");
        // On Ouya builds pressedY is not refreshed and keeps its last value.
        if (!GameSettings.WELBELIXBuildSettings.IsOuya())
            pressedY = Input.GetButtonDown("JoyStickY");
        pressedEsc = Input.GetKeyDown(KeyCode.Escape);
        // Stick axes count as held past half deflection; the was* fields turn this into a single
        // press.
        joyUpPressed = Input.GetAxis("JoyStickVer") >= 0.5f;
        joyDownPressed = Input.GetAxis("JoyStickVer") <= -0.5f;
        joyLeftPressed = Input.GetAxis("HorizontalJoy") <= -0.5f;
        joyRightPressed = Input.GetAxis("HorizontalJoy") >= 0.5f;
        // Gas and brake act as one-shot buttons: either the axis past 0.5 in either direction or
        // the button, reported only on the first frame of a hold. E.g. a trigger held for three
        // frames gives pressedRightBack true, false, false.
        pressedRightBack = false;
        if (Mathf.Abs(Input.GetAxis("JoyStickGas")) >= 0.5f || Input.GetButton("JoyStickGas"))
        {
            if (!wasUsingGas)
            {
                wasUsingGas = true;
                pressedRightBack = true;
            }
        }
        else
        {
            wasUsingGas = false;
        }
        pressedLeftBack = false;
        if (Mathf.Abs(Input.GetAxis("JoyStickBrake")) >= 0.5f || Input.GetButton("JoyStickBrake"))
        {
            if (!wasUsingBrake)
            {
                wasUsingBrake = true;
                pressedLeftBack = true;
            }
        }
        else
        {
            wasUsingBrake = false;
        }

        // Escape jumps back to the main menu state and ends this frame's work, so navigation and
        // the joystick history below are skipped.
        if (pressedEsc)
        {
            Debug.Log("ESC");
            MainMenu.SP.SwitchState(MainMenu.MainMenuState.main);
            return;
        }

        if (selectedButton == NavButtons.NONE)
            return;

        // Directions are tried in the order up, down, left, right, each starting from where the
        // previous one left the selection. E.g. on MainPlay with up and right in the same frame,
        // up reaches MainFreeCredits; right from there is NONE, so it stays.
        KeyCode code = KeyCode.UpArrow;
        // Any source counts: the InputBridge, an arrow key going down, or a stick crossing 0.5
        // this frame.
        bool keyDown = InputBridge.SP.MenuNavigationUp() || Input.GetKeyDown(KeyCode.UpArrow) || (!wasJoyUp && joyUpPressed);
        // The Ouya Pressed flag is also true on release, so checking the sign of the value keeps a
        // release from counting as a move.
        if (!keyDown)
            keyDown = OuyaInput.SP != null && OuyaInput.SP.verticalPressed && OuyaInput.SP.vertical > 0f;
        CheckMove(code, keyDown);

        code = KeyCode.DownArrow;
        keyDown = InputBridge.SP.MenuNavigationDown() || Input.GetKeyDown(KeyCode.DownArrow) || (!wasJoyDown && joyDownPressed);
        if (!keyDown)
            keyDown = OuyaInput.SP != null && OuyaInput.SP.verticalPressed && OuyaInput.SP.vertical < 0f;
        CheckMove(code, keyDown);

        code = KeyCode.LeftArrow;
        keyDown = InputBridge.SP.MenuNavigationLeft() || Input.GetKeyDown(KeyCode.LeftArrow) || (!wasJoyLeft && joyLeftPressed);
        if (!keyDown)
            keyDown = OuyaInput.SP != null && OuyaInput.SP.horizontalPressed && OuyaInput.SP.horizontal < 0f;
        CheckMove(code, keyDown);

        code = KeyCode.RightArrow;
        keyDown = InputBridge.SP.MenuNavigationRight() || Input.GetKeyDown(KeyCode.RightArrow) || (!wasJoyRight && joyRightPressed);
        if (!keyDown)
            keyDown = OuyaInput.SP != null && OuyaInput.SP.horizontalPressed && OuyaInput.SP.horizontal > 0f;
        CheckMove(code, keyDown);

        // JoyStickA is read again here, independent of pressedA.
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetButtonDown("JoyStickA"))
            pressedButton = selectedButton;

        // Reads the selection after the moves above; coroutine moves made later in a frame show up
        // on the next Update.
        movedButtonLastFrame = NavButtons.NONE;
        if (selectedButton != lastButton)
            lastButton = movedButtonLastFrame = selectedButton;

        // Stored last so the next frame can tell whether each stick direction was already held.
        wasJoyUp = joyUpPressed;
        wasJoyDown = joyDownPressed;
        wasJoyLeft = joyLeftPressed;
        wasJoyRight = joyRightPressed;
    }

    /// <summary>
    /// Ignores directions not pressed this frame.
    /// </summary>
    void CheckMove(KeyCode check, bool pressed)
    {
        if (!pressed)
            return;

        MoveDirection(check, false);
    }

    /// <summary>
    /// Direction of the last player-driven move, replayed by VerifyMove.
    /// </summary>
    KeyCode lastMoveDirection;
    /// <summary>
    /// Follows the table entry for the current selection; a NONE neighbour leaves the selection
    /// unchanged. Forced moves come from VerifyMove and leave lastMoveDirection and the pending
    /// check alone.
    /// </summary>
    void MoveDirection(KeyCode move, bool forceMove)
    {
        if (!forceMove)
            lastMoveDirection = move;

        // selectedButton must be a key of the table here; Update returns early on NONE before any
        // move.
        KeyInfo info = navs[selectedButton];
        if (move == KeyCode.UpArrow && info.up != NavButtons.NONE)
            selectedButton = info.up;
        if (move == KeyCode.DownArrow && info.down != NavButtons.NONE)
            selectedButton = info.down;
        if (move == KeyCode.LeftArrow && info.left != NavButtons.NONE)
            selectedButton = info.left;
        if (move == KeyCode.RightArrow && info.right != NavButtons.NONE)
            selectedButton = info.right;

        // The check is started by name, so a new move stops the one still waiting.
        if (!forceMove)
        {
            selectedButIsAlive = false;
            StopCoroutine("VerifyMove");
            StartCoroutine("VerifyMove", selectedButton);
        }

        Debug.Log(Time.time + " moved to " + selectedButton);
    }

    /// <summary>
    /// True when Unity reports at least one joystick name.
    /// </summary>
    public static bool HasJoyStick()
    {
        return Input.GetJoystickNames().Length > 0;
    }

    /// <summary>
    /// Each yield return 0 waits one frame. If the selected button has not reported itself through
    /// CheckSelection, the selection is pushed on in the same direction twice, then turned back
    /// once if it is still on the original target. E.g. from MainQuit, pressing down selects
    /// MainOptions; if MainOptions is not drawn, both forced downs find NONE and stay, so the last
    /// step moves up back to MainQuit.
    /// </summary>
    private IEnumerator VerifyMove(NavButtons but)
    {
        yield return 0;

        if (selectedButIsAlive)
            yield break;
        // A newer move or another change of selection makes this check obsolete.
        if (but != selectedButton)
            yield break;

        MoveDirection(lastMoveDirection, true);
        yield return 0;
        yield return 0;
        if (selectedButIsAlive)
            yield break;

        MoveDirection(lastMoveDirection, true);
        yield return 0;
        if (selectedButIsAlive)
            yield break;

        // Reached only when the selection is back on, or never left, the button this check started
        // with.
        if (selectedButton == but)
        {
            //  Skip over this button, move opposite way
            if (lastMoveDirection == KeyCode.UpArrow)
                MoveDirection(KeyCode.DownArrow, true);
            else if (lastMoveDirection == KeyCode.DownArrow)
                MoveDirection(KeyCode.UpArrow, true);
            else if (lastMoveDirection == KeyCode.LeftArrow)
                MoveDirection(KeyCode.RightArrow, true);
            else if (lastMoveDirection == KeyCode.RightArrow)
                MoveDirection(KeyCode.LeftArrow, true);
        }
    }

    /// <summary>
    /// Called by a button each frame it is shown. It marks the selection alive when it is this
    /// button, and gives focus to a default button when nothing is selected.
    /// </summary>
    public void CheckSelection(NavButtons thisButton)
    {
        if (thisButton == selectedButton)
            selectedButIsAlive = true;

        if (selectedButton == NavButtons.NONE && navs[thisButton].defaultSelected)
            selectedButton = thisButton;
    }

    /// <summary>
    /// Returns true once per confirm press; clearing pressedButton stops the action from firing
    /// again next frame.
    /// </summary>
    public bool CheckPressedButton(NavButtons thisButton)
    {
        if (pressedButton == thisButton)
        {
            pressedButton = NavButtons.NONE;
            return true;
        }

        return false;
    }

    /// <summary>
    /// With no selection, Update stops navigating, and the next screen's default button takes focus
    /// through CheckSelection.
    /// </summary>
    public void CloseCurrentScreen()
    {
        selectedButton = NavButtons.NONE;
    }
}
