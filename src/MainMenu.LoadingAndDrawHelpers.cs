/*
 * Draws the track loading screen and provides the immediate-mode GUI helpers the main menu uses to
 * place textures, buttons and shadowed text. It also holds a credit-spending check and the sliding
 * achievement banner. Each text helper looks up a skin style by name and passes it to a StyledText
 * overload, which measures the string, picks a rectangle from an alignment code and draws a
 * one-pixel shadow under the main label. ShowNewAchievement is a coroutine that animates
 * achieveHeight, and ShowMainMenuAchievements reads that value on each GUI pass to position the
 * banner.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class MainMenu: MonoBehaviour
{
	private void LoadingScreen()
	{
		TrackData track = selectedTrack;
		GUI.changed = true;
		CenterTexture(guiScaleWidth / 2, guiScaleHeight / 2 - 50, iconLevelSelect[selectedTrack.ID]);
		GUI.color = Color.black;
		string loadingText = "Loading " + selectedTrack.title;
		// While the scene is still streaming, the stream fraction is shown; for example, 0.456
		// becomes "45%". After streaming finishes, KillScene.loadingProgress is shown instead, but
		// only once it is above zero. Otherwise the title appears with no percentage.
		float progress = Application.GetStreamProgressForLevel(selectedTrack.sceneName);
		if (progress < 1f)
		{
			loadingText = loadingText + ": " + (int)(progress * 100f) + "%";
		}
		else if (KillScene.loadingProgress > 0f)
		{
			loadingText = loadingText + ": " + (int)(KillScene.loadingProgress * 100f) + "%";
		}
		// Each label is drawn twice: first in black, one unit down and right, as a shadow, then in
		// its real colour on top.
		GUI.Label(new Rect(guiScaleWidth / 2 - 50 + 1, guiScaleHeight / 2 + 125 + 1, 100f, 30f), loadingText, skin.FindStyle("Loading"));
		GUI.color = Color.white;
		GUI.Label(new Rect(guiScaleWidth / 2 - 50, guiScaleHeight / 2 + 125, 100f, 30f), loadingText, skin.FindStyle("Loading"));
		GUI.color = Color.black;
		GUI.Label(new Rect(guiScaleWidth / 2 - 50 + 1, guiScaleHeight / 2 + 300 + 1, 100f, 30f), loadingTip, skin.FindStyle("MediumText"));
		GUI.color = new Color(1f, 0.8f, 0.3f);
		GUI.Label(new Rect(guiScaleWidth / 2 - 50, guiScaleHeight / 2 + 300, 100f, 30f), loadingTip, skin.FindStyle("MediumText"));
		GUI.color = Color.white;
		// This offset moves the medal row horizontally. With 223 the times sit at x = 368, 508 and
		// 648, which is 140 apart, and the medal image is centred at 517.
		int xOffset = 223;
		// The medal image and the three times share one offset, so changing xOffset moves the
		// whole row together.
		CenterTexture(xOffset + 294, 595f, trackselect_Medals);
		SmallText(xOffset + 285 - 140, 642f, GameGUI.FormatedTimeString(Unlocks.GetTimeFor(track, Unlocks.Medals.Bronze)));
		SmallText(xOffset + 285, 642f, GameGUI.FormatedTimeString(Unlocks.GetTimeFor(track, Unlocks.Medals.Silver)));
		SmallText(xOffset + 285 + 140, 642f, GameGUI.FormatedTimeString(Unlocks.GetTimeFor(track, Unlocks.Medals.Gold)));
		// Because of short-circuiting, the button is drawn only in that build. It is drawn even
		// while a popup is open, but a click acts only when popupState is none.
		if (GameSettings.WELBELIXBuildSettings.IsA10WithSPILAPI() && GUI.Button(new Rect(1004 - a10Button.width, 10f, a10Button.width, a10Button.height), a10Button, nullStyle) && popupState == PopupState.none)
		{
			ClickSound();
			WELBELIXUtils.FriendlyOpenURL(WELBELIXUtils.GetA10URL());
		}
	}

	private void PlainTexture(float x, float y, Texture2D tex)
	{
		GUI.DrawTexture(new Rect(x, y, tex.width, tex.height), tex);
	}

	/// <summary>
	/// Only this helper checks for a null texture, logging and drawing nothing; the other helpers
	/// read tex.width directly. The half-size uses integer division, so a 101-wide texture is
	/// shifted left by 50.
	/// </summary>
	private void CenterTexture(float x, float y, Texture2D tex)
	{
		if (tex == null)
		{
			Debug.LogError("NULL texture!");
		}
		else
		{
			GUI.DrawTexture(new Rect(x - tex.width / 2, y - tex.height / 2, tex.width, tex.height), tex);
		}
	}

	private bool PlainButton(float x, float y, Texture2D tex)
	{
		return GUI.Button(new Rect(x, y, tex.width, tex.height), tex, nullStyle);
	}

	private bool CenterButton(float x, float y, Texture2D tex)
	{
		return GUI.Button(new Rect(x - tex.width / 2, y - tex.height / 2, tex.width, tex.height), tex, nullStyle);
	}

	private void SmallText(float x, float y, string text)
	{
		GUIStyle style = skin.FindStyle("SmallText");
		// Alignment 2 matches neither special case in StyledText, so the text is centred on x and
		// y.
		StyledText(x, y, text, style, 2);
	}

	private void SmallestText(float x, float y, string text, Color main, Color shadow)
	{
		GUIStyle style = skin.FindStyle("SmallestText");
		StyledText(x, y, text, style, 2, main, shadow);
	}

	private void SmallerText(float x, float y, string text)
	{
		GUIStyle style = skin.FindStyle("SmallerText");
		StyledText(x, y, text, style, 2);
	}

	private void SmallerMidText(float x, float y, string text, Color main, Color shadow)
	{
		GUIStyle style = skin.FindStyle("SmallerText");
		// Alignment 0 makes x and y the text's top-left corner instead of its centre.
		StyledText(x, y, text, style, 0, main, shadow);
	}

	private void MediumText(float x, float y, string text)
	{
		GUIStyle style = skin.FindStyle("MediumText");
		StyledText(x, y, text, style, 2);
	}

	private void MediumTextLeft(float x, float y, string text)
	{
		GUIStyle style = skin.FindStyle("LeftMedium");
		StyledText(x, y, text, style, 2);
	}

	private void StyledText(float x, float y, string text, GUIStyle style, int alignment)
	{
		StyledText(x, y, text, style, alignment, Color.white);
	}

	private void StyledText(float x, float y, string text, GUIStyle style, int alignment, Color customColor)
	{
		// Alignment 0 anchors the top-left corner at x,y. Alignment 1 puts the right edge at x and
		// the top at y. Any other value centres the text, so an 80x20 label at (100, 50) lands at
		// (60, 40).
		Vector2 size = style.CalcSize(new GUIContent(text));
		Rect pos = new Rect(x - size.x * 0.5f, y - size.y * 0.5f, size.x, size.y);
		if (alignment == 0)
		{
			pos = new Rect(x, y, size.x, size.y);
		}
		else if (alignment == 1)
		{
			pos = new Rect(x - size.x, y, size.x, size.y);
		}
		GUI.color = Color.black;
		GUI.Label(new Rect(pos.x + 1f, pos.y + 1f, pos.width, pos.height), text, style);
		GUI.color = customColor;
		GUI.Label(pos, text, style);
		GUI.color = Color.white;
	}

	private void StyledText(float x, float y, string text, GUIStyle style, int alignment, bool shadow)
	{
		Vector2 size = style.CalcSize(new GUIContent(text));
		Rect pos = new Rect(x - size.x * 0.5f, y - size.y * 0.5f, size.x, size.y);
		if (alignment == 0)
		{
			pos = new Rect(x, y, size.x, size.y);
		}
		else if (alignment == 1)
		{
			pos = new Rect(x - size.x, y, size.x, size.y);
		}
		if (shadow)
		{
			GUI.color = Color.black;
			GUI.Label(new Rect(pos.x + 1f, pos.y + 1f, pos.width, pos.height), text, style);
			GUI.color = Color.white;
		}
		// Without a shadow, the label uses whatever GUI.color a previous draw left behind.
		GUI.Label(pos, text, style);
	}

	private void StyledText(float x, float y, string text, GUIStyle style, int alignment, Color main, Color shadow)
	{
		Vector2 size = style.CalcSize(new GUIContent(text));
		Rect pos = new Rect(x - size.x * 0.5f, y - size.y * 0.5f, size.x, size.y);
		if (alignment == 0)
		{
			pos = new Rect(x, y, size.x, size.y);
		}
		else if (alignment == 1)
		{
			pos = new Rect(x - size.x, y, size.x, size.y);
		}
		// This overload leaves GUI.color set to main, so later draws inherit that tint.
		GUI.color = shadow;
		GUI.Label(new Rect(pos.x + 1f, pos.y + 1f, pos.width, pos.height), text, style);
		GUI.color = main;
		GUI.Label(pos, text, style);
	}

	public bool CreditsTransaction(int creditsAmount)
	{
		// Credits are spent only if the balance covers the amount. For example, with 30 credits
		// and a cost of 50 the result is -20: nothing is paid, the sound plays, and outside the
		// tutorial a purchase or "not enough" popup opens.
		int credits = WELBELIXUtils.GetCredits() - creditsAmount;
		if (credits >= 0)
		{
			WELBELIXUtils.PayCredits(creditsAmount);
			return true;
		}
		audio.PlayOneShot(notEnoughCredits);
		if (!Tutorial.DoingTutorial())
		{
			if (M2HIAP.canBuyCredits)
			{
				SwitchPopupState(PopupState.buycredits);
			}
			else
			{
				SwitchPopupState(PopupState.notEnoughCredits);
			}
		}
		return false;
	}

	private void ShowMainMenuAchievements()
	{
		GUI.color = Color.white;
		if (guiScaleHeight > 0)
		{
			// The banner's top is guiScaleHeight minus achieveHeight, so at 0 it sits just below
			// the screen and at 125 it shows 125 units.
			GUI.DrawTexture(new Rect(guiScaleWidth / 2 - achievementBG.width / 2, guiScaleHeight - achieveHeight, achievementBG.width, achievementBG.height), achievementBG);
			GUI.Label(new Rect(guiScaleWidth / 2 - achievementBG.width / 2, guiScaleHeight + 55f - achieveHeight, achievementBG.width, 20f), "Achievement unlocked!\n\n" + achieveText, skin.FindStyle("MediumText"));
		}
	}

	public IEnumerator ShowNewAchievement(string newText)
	{
		audio.PlayOneShot(achievementSound);
		achieveHeight = 0f;
		achieveText = newText;
		while (achieveHeight < 125f)
		{
			// At 130 units per second, the rise takes about 0.96 s. The value is then set to
			// exactly 125 and held for 2 s before sliding back down. The last downward step can
			// leave it slightly below zero.
			achieveHeight += Time.deltaTime * 130f;
			yield return 0;
		}
		achieveHeight = 125f;
		yield return new WaitForSeconds(2f);
		while (achieveHeight > 0f)
		{
			achieveHeight -= Time.deltaTime * 130f;
			yield return 0;
		}
	}
}
