#region Enums
public enum PickupType
{
    /// <summary>
    /// Values run from zero, so a default pickup is Credits.
    /// </summary>
    Credits,
    Nitro,
    Special
}

public enum TutorialState
{
    /// <summary>
    /// None is zero, the default when no tutorial step is active.
    /// </summary>
    None,
    MainMenu,
    CarMain,
    CarSpeedUpgrade,
    CarSelect,
    TrackWindow,
    InGameAwaitFinish,
    // The menus' other names for the steps where the car is saved and where the race runs.
    CarSaveData = CarSelect,
    Race = InGameAwaitFinish
}
#endregion


namespace AnimationOrTween
{
	public enum Direction
	{
		/// <summary>
		/// Values are signs, so a direction can multiply a step or speed.
		/// </summary>
		Reverse = -1,
		Toggle	=  0,
		Forward =  1,
	}

	/// <summary>
	/// What to do when an Animation ends (before or after it reduces to 0 weight).
	/// </summary>
	
	public enum DisableCondition
	{
		/// <summary>
		/// Matched to Direction values: disables after finishing in that direction.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
	
	/// <summary>
	/// What to do if the animation is told to play while the target is disabled.
	/// </summary>
	
	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
	}
}
