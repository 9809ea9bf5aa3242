using Xunit;

// Track select's jobs, from the garage's Select car with a racer past the tutorial.
public class TrackSelectTests
{
	const string Tracks = "wait 4\nclick 30 450\nwait 1\nclick 780 44\nwait 1\n";
	// A silver time on the first track.
	const string Silver = "LocalScores_0_0\tfloat\t33.5\nBestTimeLevel_0\tfloat\t33.5\n";

	// A track's medal, best time, medal times with their cash, and its info; a locked track says so.
	[Fact]
	public void TrackPageShowsMedalTimesCashAndInfo()
	{
		string output = Play.Run(Tracks + "show\nkey RightArrow\nwait 1\nkey RightArrow\nwait 1\nshow\n", Play.Racer(0, Silver));
		string[] screens = output.Split("--- screen");
		foreach (string part in new[] { "medals2", "Your best time: 00:33.50", "00:30.00", "00:34.50", "00:40.50", "500 Cash", "300 Cash", "200 Cash", "1.2 KM", "COURSER", "DAY" })
			Assert.Contains(part, screens[1]);
		Assert.Contains("TRACK LOCKED", screens[2]);
		Assert.Contains("lockedMedal", screens[2]);
	}

	// A bronze or better on a track opens the next; a later one is bought for its cash.
	[Fact]
	public void TracksOpenByTheMedalBeforeOrForCash()
	{
		string script = Tracks + "key RightArrow\nwait 1\nshow\nkey RightArrow\nwait 1\nshow\nclick 570 260\nwait 1\nshow\nprefs\n";
		string output = Play.Run(script, Play.Racer(1500, Silver));
		string[] screens = output.Split("--- screen");
		Assert.DoesNotContain("TRACK LOCKED", screens[1]);
		Assert.Contains("Bronze medal in Canyon required\\n       or unlock now for 1,000 Cash.", screens[2]);
		Assert.Contains("BoughtTrack2 = 1", output);
		Assert.Contains("PlayerCredits = 500", output);
		Assert.DoesNotContain("TRACK LOCKED", screens[3]);
		Assert.Contains("NOT ENOUGH CASH", Play.Run(script, Play.Racer(999, Silver)));
	}

	// The local top 10 with the racer's times; friends and world are not available here.
	[Fact]
	public void HighscoresTabListsTheLocalTopTen()
	{
		string output = Play.Run(Tracks + "click 850 185\nwait 1\nshow\n", Play.Racer(0, Silver + "LocalScores_0_1\tfloat\t35.25\n"));
		Assert.Contains("00:33.50", output);
		Assert.Contains("00:35.25", output);
		Assert.True(output.IndexOf("00:33.50") < output.IndexOf("00:35.25"));
		Assert.Contains("NOT AVAILABLE", output);
	}

	// Start shows the loading screen (track, percentage, a tip, medal times), then the track loads.
	[Fact]
	public void StartShowsTheLoadingScreenThenLoadsTheTrack()
	{
		string output = Play.Run(Tracks + "click 780 44\nwait 0.5\nshow\nwait 4\n", Play.Racer(0));
		Assert.Contains("Loading Coastline: ", output);
		Assert.Contains("trackselect_Medals", output);
		Assert.Contains("00:40.50", output);
		Assert.Contains("[level 2 Coastline loaded]", output);
	}
}
