using Xunit;

public class TutorialRaceTests
{
	// A first run names the racer, takes the tutorial's menu steps (colour, the top speed
	// upgrade with the 200 given, select car, track window), loads the first track, where TutorialGUI
	// holds the start until Continue, and finishes the race holding UpArrow: the time goes into the
	// local top 10, cash is saved, the tutorial is finished.
	[Fact]
	public void FirstRunTutorialLeadsThroughTheFirstRace()
	{
		string output = Play.Run(@"wait 4
click 400 220
type Speedster1
click 390 600
wait 0.5
click 30 450
wait 1
click 512 384
wait 0.5
click 298 654
wait 0.5
click 780 44
wait 1
click 780 44
wait 4
show
click 512 565
wait 4.5
hold UpArrow
wait 40
prefs
");
		Assert.Contains("[level 2 Coastline loaded]", output);
		string before = output.Split("--- screen")[1];
		Assert.Contains("Tutorial 6/6", before);
		Assert.Contains("timeLabel 00:00.00", before);
		Assert.Contains("playerName = Speedste", output);
		Assert.Contains("carS0 = 2", output);
		Assert.Contains("LocalScores_0_0 = ", output);
		Assert.Contains("TutorialFinished = 1", output);
		Assert.DoesNotContain("PlayerCredits = 0\n", output);
	}
}
