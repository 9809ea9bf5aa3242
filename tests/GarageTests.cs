using Xunit;

// The garage's jobs, from the main screen's Play with a racer past the tutorial.
public class GarageTests
{
	const string Garage = "wait 4\nclick 30 450\nwait 1\n";

	static string Car(string screen) { return screen.Substring(screen.IndexOf("carSelect_CarNames"), 19); }

	// The arrow button, the arrow keys, the page dots and a swipe page through the cars.
	[Fact]
	public void ArrowsDotsAndSwipesBrowseTheCars()
	{
		string output = Play.Run(Garage + "click 940 420\nwait 1\nshow\nkey RightArrow\nwait 1\nshow\nclick 713 729\nwait 1\nshow\ndrag 200 150 800 150\nwait 1\nshow\n", Play.Racer(0));
		string[] screens = output.Split("--- screen");
		Assert.Equal(new[] { "carSelect_CarNames1", "carSelect_CarNames2", "carSelect_CarNames6", "carSelect_CarNames5" },
			new[] { Car(screens[1]), Car(screens[2]), Car(screens[3]), Car(screens[4]) });
	}

	// The colour arrows and a tap on the car step through the 15 colours, wrapping, saved per car.
	[Fact]
	public void ColourArrowsAndATapStepTheColours()
	{
		string output = Play.Run(Garage + "click 80 185\nwait 0.3\nprefs\nclick 512 384\nwait 0.3\nclick 512 384\nwait 0.3\nclick 140 185\nwait 0.3\nprefs\n", Play.Racer(0));
		Assert.Contains("CarColor0 = 14", output);
		Assert.Contains("CarColor0 = 2", Play.After(output, "CarColor0"));
	}

	// Each upgrade costs level x (100 + 20 x car ID) and is saved; a fully upgraded car earns
	// "Pimped out".
	[Fact]
	public void UpgradesCostByLevelAndCarAndAFullCarIsPimpedOut()
	{
		string script = Garage + "click 298 654\nwait 0.3\n";
		for (int i = 0; i < 3; i++) script += "click 624 654\nwait 0.3\nclick 950 654\nwait 0.3\nclick 720 130\nwait 0.3\n";
		string output = Play.Run(script + "prefs\nclick 940 420\nwait 1\nshow\n", Play.Racer(10000, "UnlockedCar_1\tint\t1\n"));
		Assert.Contains("PlayerCredits = 9225", output);
		Assert.Contains("carS0 = 2", output);
		Assert.Contains("carA0 = 3", output);
		Assert.Contains("carH0 = 3", output);
		Assert.Contains("Achievement_VehicleFullyUpgraded = 1", output);
		Assert.Contains("Upgrade: $120", Play.After(output, "--- screen"));
	}

	// Nitro costs (level + car ID) x 25 for one more level.
	[Fact]
	public void NitroCostsLevelPlusCarTimesTwentyFive()
	{
		string output = Play.Run(Garage + "click 940 420\nwait 1\nshow\nclick 720 130\nwait 0.3\nclick 720 130\nwait 0.3\nprefs\n", Play.Racer(1000, "UnlockedCar_1\tint\t1\n"));
		Assert.Contains("Upgrade: $25", output);
		Assert.Contains("carN1 = 2", output);
		Assert.Contains("PlayerCredits = 925", output);
	}

	// Too little cash gives the not-enough-cash popup, enough buys the car; the bonus car shows
	// why it cannot be bought.
	[Fact]
	public void BuyingACarNeedsItsPriceAndTheBonusCarItsSpecials()
	{
		string script = Garage + "click 940 420\nwait 1\nclick 385 525\nwait 0.5\nshow\nprefs\n";
		string poor = Play.Run(script, Play.Racer(4999));
		Assert.Contains("NOT ENOUGH CASH", poor);
		Assert.DoesNotContain("UnlockedCar_1", poor);
		string rich = Play.Run(script + "click 713 729\nwait 1\nshow\n", Play.Racer(5000));
		Assert.Contains("UnlockedCar_1 = 1", rich);
		Assert.Contains("PlayerCredits = 0", rich);
		Assert.Contains("Special pick-ups found: 0/26", rich);
	}

	// Select car saves it as the raced car and opens track select.
	[Fact]
	public void SelectCarSavesItAndOpensTrackSelect()
	{
		string output = Play.Run(Garage + "click 940 420\nwait 1\nclick 780 44\nwait 1\nshow\nprefs\n", Play.Racer(0, "UnlockedCar_1\tint\t1\n"));
		Assert.Contains("LastSelectedCar = 1", output);
		Assert.Contains("trackSelect_HighwayNames0", output);
	}
}
