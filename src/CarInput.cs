/*
 * Turns touch, tilt, keyboard and joystick input into throttle, steering and speed-boost values
 * that other components read through the getters. Start reads the tilt preference and calls
 * SetupInputScreen once to turn the on-screen button colliders into screen rectangles. Update then
 * hit-tests every touch against those rectangles and mirrors the result into pressed flags on the
 * NGUIhooks singleton. Axis input fills in whichever of steering or throttle no touch or tilt set,
 * and Update also drains the boost meter held on GameGUI and handles a car that stays stuck.
 */
using UnityEngine;

public class CarInput : MonoBehaviour
{
	public static CarInput SP;
	
	// internal variables
	Car car;
	float steeringInput;
	float motorInput;
	bool useSpeedBoost;
	PlayerCar playerCar;
	NGUIhooks nguiHooks;
	
	/// <summary>
	/// When false, device tilt steers instead of the left and right buttons; Start sets it from the
	/// stored "tiltControls" preference.
	/// </summary>
	public bool useButtonControls = true;
	
	
	// buttonpositions for the mobile input
	static Rect buttonLeft = new Rect(0,0,0,0);
	static Rect buttonRight = new Rect(0,0,0,0);
	static Rect buttonGas = new Rect(0,0,0,0);
	static Rect buttonReverse = new Rect(0,0,0,0);
	static Rect buttonBoost = new Rect(0,0,0,0);
	
	/// <summary>
	/// Builds the rect from the projected min corner, with width and height as the difference;
	/// corners projecting to (300,150) and (100,50) give Rect(100,50,200,100).
	/// </summary>
	static Rect BoundsToScreenRect(Camera cam, Bounds bounds) 
    {
        // Get mesh origin and farthest extent (this works best with simple convex meshes)
        Vector3 v0 = bounds.center+bounds.extents;
        Vector3 v1 = bounds.center-bounds.extents;
 
        // Create rect in screen space and return
		v0 = cam.WorldToScreenPoint(v0);
		v1 = cam.WorldToScreenPoint(v1);
		
        return new Rect(v1.x, v1.y, v0.x - v1.x, v0.y - v1.y);
    }
	
	public bool didSetup;
	void SetupInputScreen()
	{
		if(didSetup) return;
		// The flag is set before the button root is looked up, so later calls return at once even
		// if that lookup failed.
		didSetup = true;
		
		GameObject newButtons = GameObject.Find("/GamePrefab/UI_WELBELIX/MobileButtons");
		if(newButtons == null) return;
		
		Transform trs = newButtons.transform;
		Transform TrsNewHUD = GameObject.Find("/GamePrefab/UI_WELBELIX/NewHUD").transform;
		Camera buttonCamera = trs.parent.GetComponentInChildren<Camera>();
		
		//	raise buttons on iPad
		if(MINEVELGameAPI.IsIPad()) {
			UIAnchor anchor = trs.FindChild("Anchor - Bottom Left").GetComponent<UIAnchor>();
            anchor.relativeOffset = new Vector2(0f, 0.18f);
            anchor.Update();

			anchor = trs.FindChild("Anchor - Bottom Right").GetComponent<UIAnchor>();
            anchor.relativeOffset = new Vector2(0f, 0.18f);
            anchor.Update();

			anchor = TrsNewHUD.FindChild("Anchor_BottomRight").GetComponent<UIAnchor>();
            anchor.relativeOffset = new Vector2(0f, 0.10f);
            anchor.Update();
		}
		
		//	remove reset and camera buttons on non-mobile platforms
		 if(!WELBELIXUtils.IsMobile()) {
			Transform myT = (TrsNewHUD.FindChild("Anchor_TopLeft").GetComponent<UIAnchor>()).transform;
			
			Transform bt = myT.FindChild("ResetCar");
			Object.Destroy(bt.gameObject);
			bt = myT.FindChild("ChangeCamera");
			Object.Destroy(bt.gameObject);
		}
		
		buttonLeft = BoundsToScreenRect(buttonCamera, trs.transform.FindChild("Anchor - Bottom Left/ButtonLeft").collider.bounds);
		buttonRight = BoundsToScreenRect(buttonCamera, trs.FindChild("Anchor - Bottom Left/ButtonRight").collider.bounds);
		buttonGas = BoundsToScreenRect(buttonCamera, trs.FindChild("Anchor - Bottom Right/ButtonGas").collider.bounds);
		buttonReverse = BoundsToScreenRect(buttonCamera, trs.FindChild("Anchor - Bottom Right/ButtonBack").collider.bounds);
		buttonBoost = BoundsToScreenRect(buttonCamera, trs.FindChild("Anchor - Bottom Right/ButtonBoost").collider.bounds);
		
		// The rects are re-anchored to the screen edges, keeping their y and size: left starts at
		// x 0, right one width in, gas and boost end at the right edge, reverse sits two widths
		// in, boost's y is scaled by 0.85. At width 1920 a 200 pixel gas button spans 1720 to
		// 1920.
		buttonLeft = new Rect(0, buttonLeft.yMin, buttonLeft.width, buttonLeft.height);
		buttonRight = new Rect(buttonRight.width, buttonRight.yMin, buttonRight.width, buttonRight.height);
		buttonGas = new Rect((float)Screen.currentResolution.width-buttonGas.width, buttonGas.yMin, buttonGas.width, buttonGas.height);
		buttonReverse = new Rect((float)Screen.currentResolution.width-buttonReverse.width*2, buttonReverse.yMin, buttonReverse.width, buttonReverse.height);
		buttonBoost = new Rect((float)Screen.currentResolution.width-buttonBoost.width, buttonBoost.yMin*0.85f, buttonBoost.width, buttonBoost.height);
	}
	
	public float GetThrottle()
	{
		return motorInput;
	}
	
	public float GetSteering()
	{		
		return steeringInput;
	}
	
	public bool GetSpeedBoost()
	{
		// Update clamps the meter to exactly 0 when it runs out, so an empty meter reports no
		// boost.
		if(GameGUI.SP.boostLeft == 0)
			return false;
		return useSpeedBoost;
	}
	
	public bool GetHandBrake()
	{
		return false;
	}
	
	void Awake()
	{
		SP = this;
		playerCar = GetComponent<PlayerCar>();
		car = GetComponent<Car>();
	}
	
	// Use this for initialization
	void Start () 
	{
		nguiHooks = NGUIhooks.SP;
		useButtonControls = MINEVELPrefs.GetString("tiltControls", "false") != "true";
		
		SetupInputScreen();
		
		GameGUI.SP.SetCameraStart();
	}
	
	/// <summary>
	/// Bounds are exclusive, so a touch exactly on an edge is outside.
	/// </summary>
	bool PositionInsideRect(Vector3 pos, Rect rec)
	{
		if(pos.x > rec.xMin && pos.x < rec.xMax)
		{
			if(pos.y > rec.yMin && pos.y < rec.yMax)
			{
				return true;	
			}
		}
		return false;
	}

	// Update is called once per frame
	void Update () 
	{
		bool steeringdone = false;
		bool motordone = false;
		useSpeedBoost = false;
		
		nguiHooks.buttonPressedLeft = false;
		nguiHooks.buttonPressedRight = false;
		nguiHooks.buttonPressedGas = false;
		nguiHooks.buttonPressedReverse = false;
		nguiHooks.buttonPressedBoost = false;
		
		if(!useButtonControls)
		{
			// The device's sideways tilt steers; it is clamped, the added axes are not on this path.
			steeringInput = Mathf.Clamp(Input.acceleration.x, -1,1);
			steeringInput += Input.GetAxis("Horizontal");
			steeringInput += Input.GetAxis("HorizontalJoy");
			if(OuyaInput.SP) steeringInput += OuyaInput.SP.horizontal;
			steeringdone = true;
		}
		{
			// Each touch sets at most one flag, in this order; left and right only count in button
			// mode, while gas, reverse and boost also work with tilt steering.
			foreach(Touch touch in Input.touches)
			{
				if(useButtonControls && PositionInsideRect(touch.position, buttonLeft))
				{
					nguiHooks.buttonPressedLeft = true;
				}
				else if(useButtonControls && PositionInsideRect(touch.position, buttonRight))
				{
					nguiHooks.buttonPressedRight = true;
				}
				else if(PositionInsideRect(touch.position, buttonGas))
				{
					nguiHooks.buttonPressedGas = true;
				}
				else if(PositionInsideRect(touch.position, buttonReverse))
				{
					nguiHooks.buttonPressedReverse = true;
				}
				else if(PositionInsideRect(touch.position, buttonBoost))
				{
					nguiHooks.buttonPressedBoost = true;
				}
			}
			if(useButtonControls)
			{
				float inp = 0;
				if(nguiHooks.buttonPressedLeft)
				{
					steeringdone = true;
					inp = -1;
				}
				else if(nguiHooks.buttonPressedRight)
				{
					steeringdone = true;
					inp = 1;
				}
				else
				{
					inp = 0;
				}
				// A target of the same sign is eased toward at deltaTime*6, so 0.5 toward 1 at
				// deltaTime 0.02 gives 0.56; a sign change restarts from 0, giving -0.12 for a
				// target of -1. With no steering button held, steeringdone stays false and the
				// block below replaces this value.
				if(Mathf.Sign(inp) == Mathf.Sign(steeringInput))
					steeringInput = Mathf.Lerp(steeringInput, inp, Time.deltaTime*6);
				else
					steeringInput = Mathf.Lerp(0, inp, Time.deltaTime*6);
			}
			
			// Boost wins over gas and gas over reverse; with none touched, throttle is left to the
			// axis fallback.
			if(nguiHooks.buttonPressedBoost)
			{
				motordone = true;
				motorInput = 1;
				useSpeedBoost = true;
			}
			else if(nguiHooks.buttonPressedGas)
			{
				motordone = true;
				motorInput = 1;
			}
			else if(nguiHooks.buttonPressedReverse)
			{
				motordone = true;
				motorInput = -1;
			}
		}
		
		if(Input.GetButtonDown("JoyStickB"))
		{
			NGUIhooks.SP.ResetCar();
		}
		if(Input.GetButtonDown("JoyStickX"))
		{
			NGUIhooks.SP.ChangeCamera();
		}
		
		if(!steeringdone)
		{
			steeringInput = 0;
			steeringInput += Input.GetAxis("HorizontalJoy");
			steeringInput += Input.GetAxis("Horizontal");
			if(!OuyaInput.SP)
				steeringInput += Input.GetAxis("JoyStickSideSteer");
			if(OuyaInput.SP) steeringInput += OuyaInput.SP.horizontal;
			steeringInput = Mathf.Clamp(steeringInput, -1,1);
		}
		if(!motordone)
		{
			// Axes and digital buttons add up before clamping, so Vertical at 1 plus the gas
			// button gives 2, clamped to 1.
			motorInput = Input.GetAxis("Vertical")+Input.GetAxis("JoyStickGas")-Input.GetAxis("JoyStickBrake")+ (Input.GetButton("JoyStickGas") ? 1 : 0) - (Input.GetButton("JoyStickBrake") ? 1 : 0);
			if(OuyaInput.SP) {
				motorInput += OuyaInput.SP.vertical + (OuyaInput.SP.rightBackHold||OuyaInput.SP.rightBackHold ? 1:0) + (OuyaInput.SP.leftBackHold||OuyaInput.SP.leftBackHold ? -1:0)+ (OuyaInput.SP.rightBackTopHold||OuyaInput.SP.rightBackTopHold ? 1:0) + (OuyaInput.SP.leftBackTopHold||OuyaInput.SP.leftBackTopHold ? -1:0);
			}
			motorInput = Mathf.Clamp(motorInput, -1, 1);
			
			if(!car.superStart)
			{
				useSpeedBoost = Input.GetButton("Speedboost");
			}
		}
	
		// Any boost source forces full throttle.
		if(useSpeedBoost) { motordone = true; motorInput = 1; }
		
		if(!playerCar.isNotControllable)
		{
			// Boost drains 10 units per second, 0.2 at deltaTime 0.02, but not in the first 5
			// seconds after level load or while time is paused.
			if(useSpeedBoost && Time.timeSinceLevelLoad > 5 && Time.timeScale > 0)
			{
				GameGUI.SP.boostLeft -= Time.deltaTime*10;
				GameGUI.SP.nitroTimeUsed += Time.deltaTime;
				if(GameGUI.SP.boostLeft <= 0)
				{
					GameGUI.SP.boostLeft = 0;
					NGUIhooks.SP.EnableFlames(false);
				}
				else
				{
					NGUIhooks.SP.EnableFlames(true);
				}
			}
			else
			{
				NGUIhooks.SP.EnableFlames(false);
			}
			
			// A startedInput of 0 means no stuck timer runs; the first frame of throttle below 0.5
			// speed records the time, and after half a second the player is prompted on keyboard
			// devices or the car is respawned.
			if(motorInput != 0 && rigidbody.velocity.magnitude < 0.5f && Time.timeSinceLevelLoad > 5)
			{
				if(startedInput == 0)
					startedInput = Time.time;
				else if(startedInput < Time.time-0.5f)
				{
					if(WELBELIXUtils.HasKeyboard()) NGUIhooks.SP.pickupMessageTween.SetText("Press R to reset", 0);
					else PlayerCar.SP.RespawnCar();
				}
			}
			else
			{
				startedInput = 0;
			}
		}
	}

	float startedInput;
	/// <summary>
	/// Clears the stuck timer so the half-second wait starts over after a reset.
	/// </summary>
	public void DidResetCar()
	{
		startedInput = 0;
	}
	
	void OnDisable()
	{
		
	}
	
	void OnDestroy()
	{
		
	}
}
