using System;
using System.IO;
using UnityEngine;
using Xunit;

// The store and Game Center through their stand-ins.
public class StoreTests
{
	// Play, then the cash button of the garage opens the shop.
	const string Shop = "wait 4\nclick 30 450\nwait 1\nclick 360 110\nwait 1\n";

	// Plays the script in this process as the start does, so that this test's own call can make the
	// billing stand-in pay; returns what it printed.
	static string PlayHere(string script, string prefs, RuntimePlatform platform, WELBELIXBuildSettings.Build build)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			PlayerPrefs.path = prefs;
			PlayerPrefs.Reload();
			Engine.Reset();
			Application.platform = platform;
			GameSettings.setCache = ScriptableObject.CreateInstance<WELBELIXBuildSettings>();
			GameSettings.setCache.build = build;
			Program.Play(new StringReader(script));
		}
		finally
		{
			Console.SetOut(console);
			Application.platform = RuntimePlatform.LinuxPlayer;
			GameSettings.setCache = null;
			OuyaSDK.PurchasesPay = false;
		}
		return output.ToString();
	}

	// On OUYA the product list enables the shop, with each pack's saving on its ribbon; a pack
	// bought goes to the store, which answers unpaid: no cash, no payment noted.
	[Fact]
	public void OuyaShopSendsThePurchaseToTheStoreWhichTakesNoPayment()
	{
		string output = Play.Run(Shop + "show\nclick 110 160\nwait 1\nshow\nprefs\n", Play.Racer(100), "Android", "Ouya");
		Assert.Contains("Ouya request stacksofcash", output);
		Assert.Contains("STACK OF CASH", output);
		Assert.Contains("texture (525, 130, 64, 64) 10ribbon", output);
		Assert.Contains("texture (805, 406, 64, 64) 55ribbon", output);
		Assert.Contains("Purchase Identifier: stacksofcash", output);
		Assert.Contains("BUY CASH", Play.After(output, "--- screen"));
		Assert.Contains("PlayerCredits = 100\n", output);
		Assert.DoesNotContain("MadeAnyPayment", output);
	}

	// When this test has the store take payment, the pack is credited, the shop closes and ads
	// end for good.
	[Fact]
	public void APaidPurchaseCreditsThePackClosesTheShopAndEndsAds()
	{
		OuyaSDK.PurchasesPay = true;
		string output = PlayHere(Shop + "click 400 160\nwait 1\nshow\nprefs\n", Play.Racer(100), RuntimePlatform.Android, WELBELIXBuildSettings.Build.Ouya);
		Assert.Contains("PlayerCredits = 25100\n", output);
		Assert.Contains("MadeAnyPayment = 1", output);
		Assert.DoesNotContain("BUY CASH", Play.After(output, "--- screen"));
	}

	// Closing the shop a day after the first visit offers packs 1 to 5 at 120% and reopens it;
	// the first visit only starts the clock.
	[Fact]
	public void ClosingTheShopADayLaterMakesTheSpecialOffer()
	{
		string close = Shop + "click 940 60\nwait 1\nshow\nprefs\n";
		string due = Play.Run(close, Play.Racer(0, "lastSpecialOffer\tstring\t1\n"), "Android", "Ouya");
		Assert.Contains("BUY CASH", Play.After(due, "--- screen"));
		Assert.Contains("30,000 CASH", due);
		Assert.Contains("7,500 CASH", due);
		string first = Play.Run(close, Play.Racer(0), "Android", "Ouya");
		Assert.DoesNotContain("BUY CASH", Play.After(first, "--- screen"));
		Assert.Contains("lastSpecialOffer = ", first);
	}

	// An accepted Game Center challenge on an iPhone build opens car select, then track select
	// stays on the challenge track with its time and the quit-challenge button; on a locked track the
	// challenge is dropped.
	[Fact]
	public void AcceptedChallengeLeadsToItsTrack()
	{
		string script = "wait 4\nchallenge track3 4512\nwait 1\nshow\nclick 780 44\nwait 1\nkey RightArrow\nwait 1\nclick 850 185\nwait 1\nshow\n";
		string[] screens = Play.Run(script, Play.Racer(0, "BoughtTrack2\tint\t1\n"), "IPhonePlayer").Split("--- screen");
		Assert.Contains("carSelect_CarNames0", screens[1]);
		Assert.Contains("trackSelect_HighwayNames2", screens[2]);
		Assert.Contains("trackselect_QuitChallenge", screens[2]);
		Assert.Contains("label (127, 182.6, 168, 16.8) Challenge time: 00:45.1", screens[2]);
		Assert.DoesNotContain("carSelect_CarNames0", Play.Run(script, Play.Racer(0), "IPhonePlayer").Split("--- screen")[1]);
	}
}
