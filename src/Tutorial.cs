using UnityEngine;

public static class Tutorial
{
	public static TutorialState state = TutorialState.None;

	public static bool DoingTutorial()
	{
		return state != TutorialState.None;
	}

	public static bool HasFinishedTutorial()
	{
		return MINEVELPrefs.GetInt("TutorialFinished", 0) == 1;
	}

	public static void StartTut()
	{
		state = TutorialState.MainMenu;
	}

	/// <summary>
	/// Moves to the next step (its number is the n of "Tutorial n/6"); after the race step the
	/// tutorial is finished and saved.
	/// </summary>
	public static void NextTut()
	{
		if (!DoingTutorial()) return;
		if (state == TutorialState.InGameAwaitFinish)
		{
			state = TutorialState.None;
			MINEVELPrefs.SetInt("TutorialFinished", 1);
			return;
		}
		state++;
	}
}
