using System.Linq;
using Xunit;

// The main screen's jobs, played from the start with a racer past the tutorial.
public class MenuTests
{
	const string Open = "wait 4\n";

	static int Count(string text, string part) { return text.Split(part).Length - 1; }

	// The main screen's buttons and the progress line.
	[Fact]
	public void MainScreenShowsItsButtonsAndTheProgressLine()
	{
		string screen = Play.Run(Open + "show\n", Play.Racer(0));
		foreach (string icon in new[] { "iconPlay", "iconQuit", "iconSettings", "iconAchievements", "iconMoreGames", "iconCredits", "iconFree", "progressBarFilled" })
			Assert.Contains(icon, screen);
		Assert.Contains("Cars 1/7", screen);
		Assert.Contains("Medals 0/78", screen);
		Assert.Contains("Special pick ups 0/26", screen);
	}

	// A later day pays 250 with the welcome-back popup; the same day pays nothing; a clock set
	// back wipes the cash unless a payment was ever made.
	[Fact]
	public void DailyBonusWelcomesBackAndASetBackClockWipesCash()
	{
		string later = Play.Run(Open + "show\nprefs\n", Play.Racer(100, "lastDay\tint\t1\n"));
		Assert.Contains("Welcome back!", later);
		Assert.Contains("PlayerCredits = 350", later);
		string today = later.Split('\n').First(l => l.StartsWith("lastDay = ")).Substring(10);
		string same = Play.Run(Open + "show\nprefs\n", Play.Racer(100, "lastDay\tint\t" + today + "\n"));
		Assert.DoesNotContain("Welcome back!", same);
		Assert.Contains("PlayerCredits = 100", same);
		Assert.Contains("PlayerCredits = 0", Play.Run(Open + "prefs\n", Play.Racer(100, "lastDay\tint\t999999\n")));
		Assert.Contains("PlayerCredits = 100", Play.Run(Open + "prefs\n", Play.Racer(100, "lastDay\tint\t999999\nMadeAnyPayment\tint\t1\n")));
	}

	// Sound off also disables the music row; music toggles while sound is on; the name is saved.
	[Fact]
	public void OptionsToggleMusicAndSoundAndRenameTheRacer()
	{
		string output = Play.Run(Open + "click 100 730\nwait 0.5\nclick 400 240\nwait 0.3\nshow\nclick 400 160\nwait 0.3\nclick 400 380\ntype Racer99X\nwait 0.1\nshow\nprefs\n", Play.Racer(0));
		string[] screens = output.Split("--- screen");
		Assert.Contains("MUSIC OFF", screens[1]);
		Assert.Contains("SOUND OFF", screens[2]);
		Assert.Contains("MUSIC DISABLED", screens[2]);
		Assert.Contains("field (260, 364, 490, 34) Racer99X", screens[2]);
		Assert.Contains("enableMusic = false", output);
		Assert.Contains("gameVolume = false", output);
		Assert.Contains("playerName = Racer99X", output);
	}

	// The achievements popup lists each with its state and counts the earned ones in its title.
	[Fact]
	public void AchievementsPopupListsThemWithTheEarnedCount()
	{
		string screen = Play.Run(Open + "click 600 735\nwait 0.5\nshow\n", Play.Racer(0, "Achievement_Credits\tint\t1\n"));
		Assert.Contains("ACHIEVEMENTS 1/46", screen);
		Assert.Contains("Gain over 50 points in airtime", screen);
		Assert.Contains("popup_Achievement_Icon_Off", screen);
	}

	// The credits popup; opening it earns "Credits shown".
	[Fact]
	public void CreditsPopupEarnsCreditsShown()
	{
		string output = Play.Run(Open + "click 950 100\nwait 0.5\nshow\nprefs\n", Play.Racer(0));
		Assert.Contains("A game made by:", output);
		Assert.Contains("Achievement unlocked!\\n\\nCredits shown", output);
		Assert.Contains("Achievement_Credits = 1", output);
	}

	// Each promo pays once, a second after it is pressed; with the six of a mobile build opened
	// the Free button is gone.
	[Fact]
	public void FreeCashPaysEachPromoOnceThenTheButtonGoes()
	{
		string script = Open + "click 950 165\nwait 0.5\n";
		foreach (int row in new[] { 0, 1, 2, 3, 5, 6 })
			script += "click 510 " + (170 + 74 * row) + "\nwait 1.2\n";
		string output = Play.Run(script + "click 510 170\nwait 1.2\nclick 800 70\nwait 0.3\nshow\nprefs\n", Play.Racer(0), "Android");
		Assert.Contains("PlayerCredits = 2300", output);
		Assert.Contains("promo_all = 6", output);
		Assert.DoesNotContain("iconFree", Play.After(output, "--- screen"));
	}

	// The store badges and more games open their URLs.
	[Fact]
	public void LinksOpenTheirUrls()
	{
		string output = Play.Run(Open + "click 980 520\nclick 980 570\nclick 980 620\nclick 850 730\nwait 0.5\n", Play.Racer(0));
		Assert.Equal(4, Count(output, "[open URL"));
		Assert.Contains("[open URL http://www.moregames.example/]", output);
	}

	// A GameStick build asks in the QuitConfirm popup first; A (Return) quits.
	[Fact]
	public void GameStickAsksBeforeQuitting()
	{
		string output = Play.Run(Open + "click 30 570\nwait 0.5\nshow\nkey Return\nwait 0.5\n", Play.Racer(0), "Android", "GameStick");
		Assert.Contains("Are you sure you want to quit?", output);
		Assert.True(output.IndexOf("Quitting game") < output.IndexOf("[quit]"));
	}

	// With a pad, the stick and arrows move along the navigation table (Play, down to Quit, down
	// to Options), JoystickButton0 presses, Escape closes the popup.
	[Fact]
	public void PadMovesTheHighlightAndPressesButtons()
	{
		string output = Play.Run("pad\n" + Open + "axis 2 -1\nwait 0.1\naxis 2 0\nwait 0.1\nkey DownArrow\nkey JoystickButton0\nwait 0.3\nshow\nkey Escape\nwait 0.3\nshow\n", Play.Racer(0));
		string[] screens = output.Split("--- screen");
		Assert.Contains("OPTIONS", screens[1]);
		Assert.DoesNotContain("OPTIONS", screens[2]);
		Assert.DoesNotContain("[quit]", output);
	}

	// An achievement is earned once: its notice slides in the first time only.
	[Fact]
	public void AnAchievementIsEarnedOnceWithOneNotice()
	{
		string output = Play.Run(Open + "click 950 100\nwait 0.5\nshow\nclick 800 70\nwait 6\nclick 950 100\nwait 0.5\nshow\nclick 800 70\nwait 0.3\nclick 600 735\nwait 0.5\nshow\n", Play.Racer(0));
		string[] screens = output.Split("--- screen");
		Assert.Contains("texture (480, 703, 64, 64) achievementBG", screens[1]);
		Assert.DoesNotContain("texture (480, 703, 64, 64) achievementBG", screens[2]);
		Assert.Contains("ACHIEVEMENTS 1/46", screens[3]);
	}
}
