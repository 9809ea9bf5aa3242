/*
 * On Ouya builds, polls player one's controller into public fields that other code reads. The
 * d-pad becomes horizontal and vertical values of -1, 0 or 1, with flags marking a change. Four
 * buttons each get a Pressed flag for the first poll they are down, plus a Hold flag. The right
 * stick is scaled by 15. UpdateController runs from both Update and FixedUpdate but reads the pad
 * at most once per frame, and a registered button event handler can set the same flags. On other
 * builds the component disables itself in Awake, though SP still points at it.
 */
using UnityEngine;
using static OuyaSDK;

public class OuyaInput : MonoBehaviour
{
    /// <summary>
    /// Right-stick axes are read for this player, while buttons use OuyaExampleCommon.Player.
    /// </summary>
    private const OuyaPlayer player = OuyaPlayer.player1;

    private InputAction m_inputAction;
    private KeyEnum m_keyEnum = (KeyEnum)(-1);
    public bool leftBackPressed;
    public bool leftBackHold;
    public bool rightBackPressed;
    public bool rightBackHold;
    public bool leftBackTopPressed;
    public bool leftBackTopHold;
    public bool rightBackTopPressed;
    public bool rightBackTopHold;
    public bool buttonXPressed;
    public bool buttonXHold;
    public float horizontal;
    public bool horizontalPressed;
    public float vertical;
    public bool verticalPressed;
    public Vector2 rightAxis = new Vector2();
    /// <summary>
    /// Latest instance, set in Awake on every build; MainMenuKeyNavigation checks it for null
    /// before reading.
    /// </summary>
    public static OuyaInput SP;
    /// <summary>
    /// Frame number of the last pad read; -1 so the first call always reads.
    /// </summary>
    private int lastPollFrame = -1;

    void Awake()
    {
        SP = this;

        // Off Ouya, the OuyaGameObject's object is destroyed and this component disabled, so
        // Update, FixedUpdate and LateUpdate stop running and the fields keep their defaults.
        if (!GameSettings.WELBELIXBuildSettings.IsOuya())
        {
            Destroy(GetComponent<OuyaGameObject>().gameObject);
            enabled = false;
        }
        else
        {
            Debug.Log("Ouyainput AWAKE");

            OuyaInputManager.OuyaButtonEvent.addButtonEventListener(HandleButtonEvent);
        }
    }

    void Start()
    {
        // Clears axes and buttons so input held while the scene loads does not register on the
        // first frame.
        Input.ResetInputAxes();
    }

    /// <summary>
    /// Polled both here and in Update, but only the first poll of a frame reads the pad, so a
    /// Pressed flag lasts until the next frame's poll.
    /// </summary>
    void FixedUpdate()
    {
        UpdateController();
        OuyaExampleCommon.UpdateJoysticks();
    }

    private void UpdateController()
    {
        // A second call in the same frame returns early, so a Pressed flag set by the first call
        // is not cleared by the next one.
        if (lastPollFrame == Time.frameCount)
            return;
        lastPollFrame = Time.frameCount;
        // Left wins over right, and down over up, when both are held. Pressed is true whenever the
        // value changes, release included: holding left gives -1 with true, then -1 with false,
        // and letting go gives 0 with true.
        float prevH = horizontal;
        horizontal = 0f;
        if (OuyaExampleCommon.GetButton(KeyEnum.DpadLeft, OuyaExampleCommon.Player))
            horizontal = -1f;
        else if (OuyaExampleCommon.GetButton(KeyEnum.DpadRight, OuyaExampleCommon.Player))
            horizontal = 1f;
        horizontalPressed = prevH != horizontal;

        float prevV = vertical;
        vertical = 0f;
        if (OuyaExampleCommon.GetButton(KeyEnum.DpadDown, OuyaExampleCommon.Player))
            vertical = -1f;
        else if (OuyaExampleCommon.GetButton(KeyEnum.DpadUp, OuyaExampleCommon.Player))
            vertical = 1f;
        verticalPressed = prevV != vertical;

        // For each button, Pressed is true on the first poll it is down and false on later polls
        // while held; release clears both flags.
        if (OuyaExampleCommon.GetButton(KeyEnum.L2, OuyaExampleCommon.Player))
        {
            if (!leftBackTopHold)
            {
                Debug.Log(Time.frameCount + " leftBackTopPressed=true");
                leftBackTopPressed = true;
            }
            else
                leftBackTopPressed = false;
            leftBackTopHold = true;
        }
        else
        {
            leftBackTopPressed = leftBackTopHold = false;
        }
        if (OuyaExampleCommon.GetButton(KeyEnum.L3, OuyaExampleCommon.Player))
        {
            if (!leftBackHold)
            {
                leftBackPressed = true;
            }
            else
                leftBackPressed = false;
            leftBackHold = true;
        }
        else
        {
            leftBackPressed = leftBackHold = false;
        }

        if (OuyaExampleCommon.GetButton(KeyEnum.R2, OuyaExampleCommon.Player))
        {
            if (!rightBackTopHold)
            {
                Debug.Log(Time.frameCount + " rightBackTopPressed=true");
                rightBackTopPressed = true;
            }
            else
                rightBackTopPressed = false;
            rightBackTopHold = true;
        }
        else
        {
            rightBackTopPressed = rightBackTopHold = false;
        }
        if (OuyaExampleCommon.GetButton(KeyEnum.R3, OuyaExampleCommon.Player))
        {
            if (!rightBackHold)
            {
                rightBackPressed = true;
            }
            else
                rightBackPressed = false;
            rightBackHold = true;
        }
        else
        {
            rightBackPressed = rightBackHold = false;
        }

        // Each right-stick axis is multiplied by 15.
        rightAxis = new Vector2(
            OuyaInputManager.GetAxis("RX", player) * 15.0f,
            OuyaInputManager.GetAxis("RY", player) * 15.0f);
    }

    void OnDestroy()
    {
        // The listener is added only on Ouya builds, so it is removed only there.
        if (GameSettings.WELBELIXBuildSettings.IsOuya())
            OuyaInputManager.OuyaButtonEvent.removeButtonEventListener(HandleButtonEvent);
    }

    /// <summary>
    /// Only player one's events change flags. A Down sets Hold and Pressed; an Up clears Hold only.
    /// For X, Pressed is set only if X was not already held.
    /// </summary>
    private void HandleButtonEvent(OuyaPlayer p, KeyEnum b, InputAction bs)
    {
        Debug.LogError("DIT GEBEURD NOOIT MEHR!?");
        Debug.Log(string.Format("Player:{0} | Button:{1} | InputAction:{2}", p, b, bs));

        m_inputAction = bs;
        m_keyEnum = b;

        if (OuyaPlayer.player1.Equals(p))
        {
            if (b.Equals(KeyEnum.Buttonx))
            {
                if (bs.Equals(InputAction.Down))
                {
                    if (!buttonXHold)
                    {
                        buttonXPressed = true;
                    }
                    buttonXHold = true;
                }
                else if (bs.Equals(InputAction.Up))
                {
                    buttonXHold = false;
                }
            }

            if (b.Equals(KeyEnum.L2))
            {
                if (bs.Equals(InputAction.Down))
                {
                    leftBackTopHold = leftBackTopPressed = true;
                }
                else if (bs.Equals(InputAction.Up))
                {
                    leftBackTopHold = false;
                }
            }

            if (b.Equals(KeyEnum.R2))
            {
                if (bs.Equals(InputAction.Down))
                {
                    rightBackTopHold = rightBackTopPressed = true;
                }
                else if (bs.Equals(InputAction.Up))
                {
                    rightBackTopHold = false;
                }
            }

            if (b.Equals(KeyEnum.L3))
            {
                if (bs.Equals(InputAction.Down))
                {
                    leftBackHold = leftBackPressed = true;
                }
                else if (bs.Equals(InputAction.Up))
                {
                    leftBackHold = false;
                }
            }

            if (b.Equals(KeyEnum.R3))
            {
                if (bs.Equals(InputAction.Down))
                {
                    rightBackHold = rightBackPressed = true;
                }
                else if (bs.Equals(InputAction.Up))
                {
                    rightBackHold = false;
                }
            }
        }
    }

    /// <summary>
    /// buttonXPressed is set only by the event handler and is cleared at the end of every frame.
    /// </summary>
    void LateUpdate()
    {
        buttonXPressed = false;
    }

    void Update()
    {
        if (!GameSettings.WELBELIXBuildSettings.IsOuya())
            return;

            UpdateController();
    }

    private void UpdateHighlight(MeshRenderer mr, bool highlight, bool instant = false)
    {
    }
}
