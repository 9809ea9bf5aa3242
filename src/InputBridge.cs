/*
 * Turns two joystick axes into per-frame press flags, with one flag for each direction. Update
 * refreshes every axis each frame. The MenuNavigation methods read those flags, but only on
 * GameStick builds. On other builds they return false.
 */
using UnityEngine;

public class InputBridge : MonoBehaviour {
	public static InputBridge SP;
	
	string[] axes = new string[2] { "Joy1 Axis 5", "Joy1 Axis 6" };

	class AxisInfo
	{
		
		public bool upHold = false;
		public bool upPressed = false;
		
		public bool downHold = false;
		public bool downPressed = false;
	}
	
    /// <summary>
    /// Filled in Awake from axes. The MenuNavigation lookups use literal names that must match
    /// those entries.
    /// </summary>
    System.Collections.Generic.Dictionary<string, AxisInfo> axisInfo = new System.Collections.Generic.Dictionary<string, AxisInfo>();

	void Awake()
	{
		SP = this;
		foreach (var item in axes)
		{
			axisInfo.Add(item, new AxisInfo());
		}
	}

	void Update()
	{
		foreach (var item in axisInfo)
		{
			UpdateAxis(item.Key, item.Value);
			
		}
	}

	/// <summary>
	/// Axis held positive over three frames gives upPressed true, false, false while upHold stays
	/// true. Any frame at zero or below clears both, so the next push registers again.
	/// </summary>
	void UpdateAxis(string ax, AxisInfo inf)
	{
		if ( Input.GetAxis(ax) > 0)
		{
			if ( inf.upHold == false)
			{
				inf.upPressed = true;
			}
			else
			{
				inf.upPressed = false;
			}
			inf.upHold = true;
		}else
		{
			inf.upHold = inf.upPressed = false;
		}
		
		if ( Input.GetAxis(ax) < 0)
		{
			if ( inf.downHold == false)
			{
				inf.downPressed = true;
			}
			else
			{
				inf.downPressed = false;
			}
			inf.downHold = true;
		}else
		{
			inf.downHold = inf.downPressed = false;
		}
	}

	public bool MenuNavigationUp()
	{
		if ( GameSettings.WELBELIXBuildSettings.IsGameStick())
		{
			return axisInfo["Joy1 Axis 6"].upPressed;
		}
		return false;
	}
	public bool MenuNavigationDown()
	{
		if ( GameSettings.WELBELIXBuildSettings.IsGameStick())
		{
			return axisInfo["Joy1 Axis 6"].downPressed;
		}
		return false;
	}
	public bool MenuNavigationLeft()
	{
		if ( GameSettings.WELBELIXBuildSettings.IsGameStick())
		{
			// Left reads the positive side of axis 5 and Right the negative side.
			return axisInfo["Joy1 Axis 5"].upPressed;
		}
		return false;
	}
	public bool MenuNavigationRight()
	{
		if ( GameSettings.WELBELIXBuildSettings.IsGameStick())
		{
			return axisInfo["Joy1 Axis 5"].downPressed;
		}
		return false;
	}

	/// <summary>
	/// Unlike the navigation checks, this does not depend on IsGameStick.
	/// </summary>
	public bool PressedMenuSelect()
	{
		return Input.GetKeyDown(KeyCode.Return) == true  || Input.GetButtonDown("JoyStickA");
		
	}
}
