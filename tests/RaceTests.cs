using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// The race's jobs on the first track, started from the main screen with a racer past the tutorial.
public class RaceTests
{
	// Play, Select car, Start; the countdown runs from about 9.4 s and GO is at about 12.4 s.
	const string Start = "wait 4\nclick 30 450\nwait 1\nclick 780 44\nwait 1\nclick 780 44\n";
	const string Race = Start + "wait 6.5\n";
	const string Hooks = "GamePrefab/UI_WELBELIX";

	static string[] Screens(string output) { return output.Split("--- screen"); }
	static string Label(string screen, string name) { Match m = Regex.Match(screen, "label " + Hooks + "/" + name + " (.*)"); return m.Success ? m.Groups[1].Value : null; }
	static float Fill(string screen) { return float.Parse(Regex.Match(screen, "nitroBar at \\(0, 0\\) fill ([0-9.]+)").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture); }
	static int Kmh(string screen) { return int.Parse(Label(screen, "speedLabel").Split(' ')[0]); }

	// 3-2-1-GO, the clock and speedometer run with the throttle, a throttle pressed just before
	// "1" gives the super start (2 s, no nitro meanwhile), then nitro shows the flames and drains the
	// tank.
	[Fact]
	public void CountdownThenThrottleNitroAndSuperStart()
	{
		string[] s = Screens(Play.Run(Start + "wait 4.9\nhold UpArrow\nwait 1.6\nshow\nwait 2\nhold Space\nwait 0.5\nshow\nwait 1\nshow\n", Play.Racer(0)));
		Assert.Equal(new[] { "3", "2", "1", "GO" }, Regex.Matches(s[1], "textMessage\\(Clone\\) (.*)").Select(m => m.Groups[1].Value).ToArray());
		Assert.Equal("SUPER START!", Label(s[1], "driftMessageText"));
		Assert.NotEqual("00:00.00", Label(s[1], "timeLabel"));
		Assert.True(Kmh(s[2]) > Kmh(s[1]));
		Assert.DoesNotContain("flamesLeft", s[1]);
		Assert.Contains("flamesLeft", s[2]);
		Assert.True(Fill(s[3]) < Fill(s[2]));
		// At the same moment: the super start, or a second of nitro, is faster than a throttle pressed
		// too early for the super start; the super start also finishes first.
		string early = Start + "wait 4.2\nhold UpArrow\nwait 3.1\n", after = "wait 1\nshow\nwait 40\nshow\n";
		string[] super = Screens(Play.Run(Start + "wait 4.9\nhold UpArrow\nwait 2.4\n" + after, Play.Racer(0)));
		string[] plain = Screens(Play.Run(early + after, Play.Racer(0)));
		string[] nitro = Screens(Play.Run(early + "hold Space\n" + after, Play.Racer(0)));
		Assert.True(Kmh(super[1]) > Kmh(plain[1]));
		Assert.True(Kmh(nitro[1]) > Kmh(plain[1]));
		Assert.True(string.CompareOrdinal(Label(super[2], "FinishScreen/FinishScreen_Time"), Label(plain[2], "FinishScreen/FinishScreen_Time")) < 0);
	}

	// Cash +20 counted in the message, nitro +8 for the tank (nitro is spent from 5 s after the
	// track loads), the special pick-up saved.
	[Fact]
	public void PickupsPayCashNitroAndTheSpecial()
	{
		string[] s = Screens(Play.Run(Race + "hold UpArrow\nhold Space\nwait 2.5\nrelease Space\nshow\nenter Track/Pickups/Credits0\nwait 0.1\nshow\nenter Track/Pickups/Credits3\nwait 0.1\nshow\nenter Track/Pickups/Nitro1\nwait 0.1\nshow\nenter Track/Pickups/Special2\nwait 0.1\nshow\nprefs\n", Play.Racer(0)));
		Assert.Equal("+20 Cash!", Label(s[2], "pickupMessageText"));
		Assert.Equal("20", Label(s[2], "creditsLabel"));
		Assert.Equal("+40 Cash!", Label(s[3], "pickupMessageText"));
		Assert.Equal(Fill(s[3]) + 0.08f, Fill(s[4]), 2);
		Assert.Equal("Found special pick up 1/26", Label(s[5], "pickupMessageText"));
		Assert.Contains("special0 = 1", s[5]);
	}

	// An edge halves the speed; a car held against the edge hints "Press R to reset" and R puts it
	// back at the start; off-road Terrain respawns at the last checkpoint; a toilet is counted.
	[Fact]
	public void CrashesCostSpeedRespawnAndCountToilets()
	{
		string[] edge = Screens(Play.Run(Race + "hold UpArrow\nwait 3\nshow\nhit Track/Edge 15\nshow\nhit Track/ToiletMesh 10\nshow\n", Play.Racer(0)));
		Assert.InRange(Kmh(edge[2]), Kmh(edge[1]) / 2 - 1, Kmh(edge[1]) / 2 + 1);
		Assert.Equal("1 Toilet down!", Label(edge[3], "pickupMessageText"));
		// A swerve into the edge: its push leaves the car off the wall (touching it, it shows at 18).
		string swerve = Play.Run(Race + "hold UpArrow\nwait 3\nhold RightArrow\nwait 0.4\nrelease RightArrow\nwait 0.5\nhold LeftArrow\nwait 0.4\nrelease LeftArrow\nwait 0.5\nshow\n", Play.Racer(0));
		Assert.InRange(int.Parse(Regex.Match(swerve, "Locator1 at \\(([0-9]+),").Groups[1].Value), 10, 15);
		// Steered into the edge at speed and held there by the throttle: the hint within 2 s of the hit.
		string[] stuck = Screens(Play.Run(Race + "hold UpArrow\nwait 4.5\nhold RightArrow\nwait 1.2\nrelease RightArrow\nwait 1.4\nshow\nrelease UpArrow\nkey R\nwait 0.2\nshow\n", Play.Racer(0)));
		Assert.Equal("Press R to reset", Label(stuck[1], "pickupMessageText"));
		Assert.Matches("Locator1 at \\(-?0, -100\\)", stuck[2]);
		string[] off = Screens(Play.Run(Race + "hold UpArrow\nwait 10\nhold LeftArrow\nwait 1\nrelease LeftArrow\nrelease UpArrow\nwait 0.2\nshow\n", Play.Racer(0)));
		Assert.Matches("Locator1 at \\(-?0, -60\\)", off[1]);
	}

	// The second race shows the ghost of the best run and the time it is ahead of it at each
	// checkpoint; a missed checkpoint shows the wrong-way warning and no finish counts.
	[Fact]
	public void GhostCheckpointDifferencesAndWrongWay()
	{
		string prefs = Play.Racer(0);
		Play.Run(Race + "wait 2\nhold UpArrow\nwait 40\n", prefs);
		string[] s = Screens(Play.Run(Race + "hold UpArrow\nwait 10\nshow\nwait 30\nshow\n", prefs));
		Assert.Contains("textMessage(Clone) 00:08.89\\n[00FF00]-2.00", s[1]);
		Assert.Matches("LocatorGhost at \\(0, -[0-9]+\\)", s[1]);
		Assert.Equal(4, Regex.Matches(s[2], "\\[00FF00\\]-2.00").Count);
		string[] missed = Screens(Play.Run(Race + "hold UpArrow\nwait 8\njump 10\nwait 2.5\nshow\nwait 30\nshow\n", Play.Racer(0)));
		Assert.Contains("wrongWay", missed[1]);
		Assert.DoesNotContain("FinishScreen", missed[2]);
	}

	// Airtime and drift pay cash with their message and achievements; the speed camera's speed
	// is paid at the finish and earns "Speed camera" from 250 km/h.
	[Fact]
	public void AirtimeDriftAndTheSpeedCameraPay()
	{
		string[] s = Screens(Play.Run(Race + "hold UpArrow\nwait 8\njump 10\nwait 2.5\nshow\nhold LeftArrow\nwait 0.8\nrelease LeftArrow\nwait 0.1\nshow\nprefs\n", Play.Racer(0)));
		int air = int.Parse(Label(s[1], "driftMessageText").Substring("AIRTIME +".Length));
		Assert.Equal(20 + air, int.Parse(Label(s[1], "creditsLabel")));
		Assert.Equal("150 Airtime", Label(s[1], "AchievementText"));
		Assert.StartsWith("DRIFT +", Label(s[2], "driftMessageText"));
		Assert.Contains("Achievement_Airtime_150 = 1", s[2]);
		string fast = Play.Run(Race + "hold UpArrow\nwait 7\nhold Space\nwait 20\nshow\nprefs\n", Play.Racer(0, "UnlockedCar_6\tint\t1\ncarS6\tint\t9\ncarA6\tint\t9\nLastSelectedCar\tint\t6\n"));
		int kmh = int.Parse(Label(fast, "photoSpeedLabel").Split(' ')[0]);
		Assert.True(kmh >= 250);
		Assert.Contains("Achievement_SpeedCamera250 = 1", fast);
		Assert.Contains("PlayerCredits = " + (40 + kmh + 1000) + "\n", fast);
	}

	// Escape pauses (the clock stops), the toggles switch, Continue resumes, reset car and
	// change camera work, Restart reloads the track, Quit goes back to the menu.
	[Fact]
	public void PauseMenuContinuesRestartsAndQuits()
	{
		string output = Play.Run(Race + "hold UpArrow\nwait 3\nkey Escape\nwait 1\nshow\nsend " + Hooks + " SoundToggle false\nshow\nsend " + Hooks + " PauseScreenBTN_Continue\nwait 1\nshow\n" +
			"send " + Hooks + " ResetCar\nsend " + Hooks + " ChangeCamera\nwait 0.2\nshow\nsend " + Hooks + " MenuButtonClicked\nsend " + Hooks + " PauseScreenBTN_Restart\nwait 5\nsend " + Hooks + " MenuButtonClicked\nsend " + Hooks + " PauseScreenBTN_Quit\nwait 5\n", Play.Racer(0));
		string[] s = Screens(output);
		Assert.Contains("PauseScreen/OptionsSoundON", s[1]);
		Assert.Contains("PauseScreen/OptionsSoundOFF", s[2]);
		Assert.DoesNotContain("PauseScreen/OptionsSoundON", s[2]);
		Assert.DoesNotContain("PauseScreen", s[3]);
		Assert.True(string.CompareOrdinal(Label(s[3], "timeLabel"), Label(s[1], "timeLabel")) > 0);
		Assert.Matches("Locator1 at \\(-?0, -100\\)", s[4]);
		Assert.Equal(2, Regex.Matches(output, "\\[level 2 Coastline loaded\\]").Count);
		Assert.EndsWith("[level 1 MainMenu loaded]", output.Split('\n').Last(l => l.StartsWith("[level")));
	}

	// The finish saves the time in the top 10 and as best time, the medal, and pick-ups + speed
	// score + medal cash at once; the finish screen counts them; next goes back to the garage.
	[Fact]
	public void FinishSavesTimeMedalAndCashThenReturnsToTheGarage()
	{
		string prefs = Play.Racer(0);
		string output = Play.Run(Race + "hold UpArrow\nwait 36\nprefs\nwait 10\nshow\nsend " + Hooks + " FinishScreenBTN_TrackSelectNext\nwait 3\nshow\n", prefs);
		string[] s = Screens(output);
		string time = Label(s[1], "FinishScreen/FinishScreen_Time");
		int kmh = int.Parse(Label(s[1], "photoSpeedLabel").Split(' ')[0]);
		Assert.StartsWith("00:3", time);
		Assert.Contains("LocalScores_0_0 = ", output);
		Assert.Contains("BestTimeLevel_0 = ", output);
		Assert.Contains("PlayerCredits = " + (40 + kmh + 500) + "\n", output);
		Assert.Equal((40 + kmh + 500).ToString(), Label(s[1], "FinishScreen/FinishScreen_TotalCredits"));
		Assert.Contains("FinishScreen/silverMedal", s[1]);
		Assert.Equal("NEW BEST TIME!", Label(s[1], "FinishScreen/FinishScreen_BestTime"));
		Assert.Contains("carSelect_CarNames0", s[2]);
		// A slower run is no best time.
		Assert.DoesNotContain("FinishScreen_BestTime", Play.Run(Race + "wait 1\nhold UpArrow\nwait 46\nshow\n", prefs));
	}
}
