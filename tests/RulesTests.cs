// The rules the jobs rest on, through the game's own code with no scene.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class RulesTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so every test starts on its own empty prefs file,
	/// a reset engine and the Linux platform, with 26 tracks whose medal limits the tests below
	/// rely on: 40 s for gold and 60 s for bronze.
	/// </summary>
	public RulesTests()
	{
		PlayerPrefs.path = Path.GetTempFileName();
		PlayerPrefs.Reload();
		Engine.Reset();
		Application.platform = RuntimePlatform.LinuxPlayer;
		Unlocks.trackData = new Dictionary<int, TrackData>();
		for (int i = 0; i < 26; i++)
			Unlocks.trackData[i] = new TrackData(i, i, "T" + i, "T" + i, false, 500 * i, 60, 50, 40, "", "", "", "", "");
	}

	[Fact]
	public void MedalForTimeTakesTheBestTierItReaches()
	{
		// The limits are inclusive: exactly 40 is still gold and exactly 60 still bronze, while
		// 40.01 drops to silver and 60.01 earns nothing.
		Assert.Equal(Unlocks.Medals.Gold, Unlocks.GetMedalForLevelAndTime(3, 40));
		Assert.Equal(Unlocks.Medals.Silver, Unlocks.GetMedalForLevelAndTime(3, 40.01f));
		Assert.Equal(Unlocks.Medals.Bronze, Unlocks.GetMedalForLevelAndTime(3, 60));
		Assert.Equal(Unlocks.Medals.none, Unlocks.GetMedalForLevelAndTime(3, 60.01f));
	}

	[Fact]
	public void MedalCashPaysEachTierSkippedOnce()
	{
		Assert.Equal(2500, Unlocks.GetCreditsForMEdalAndLevel(4, Unlocks.Medals.Gold));
		Assert.Equal(1500, Unlocks.GetCreditsForMEdalAndLevel(4, Unlocks.Medals.Silver));
		Assert.Equal(1000, Unlocks.GetCreditsForMEdalAndLevel(4, Unlocks.Medals.Bronze));
		// A gold from no medal pays all three tiers, 2500 + 1500 + 1000 = 5000; from silver it
		// pays only gold's 2500, and the same medal again pays 0.
		Assert.Equal(5000, Unlocks.GetTotalCreditsForMEdalAndLevel(4, Unlocks.Medals.Gold, Unlocks.Medals.none));
		Assert.Equal(2500, Unlocks.GetTotalCreditsForMEdalAndLevel(4, Unlocks.Medals.Gold, Unlocks.Medals.Silver));
		Assert.Equal(0, Unlocks.GetTotalCreditsForMEdalAndLevel(4, Unlocks.Medals.Gold, Unlocks.Medals.Gold));
	}

	[Fact]
	public void LocalTopTenKeepsTheTenFastestAndTheBestTime()
	{
		// Twelve times, including a duplicate 45, so that two are dropped: both 45s are kept and
		// 67 and 70 fall out.
		float[] times = { 50, 45, 70, 45, 61, 62, 63, 64, 65, 66, 67, 40 };
		foreach (float t in times) Unlocks.AddToRankedList(2, t);
		List<Unlocks.ScoreEntry> top = Unlocks.GetLocalTop10(Unlocks.trackData[2]);
		Assert.Equal(10, top.Count);
		Assert.Equal(new float[] { 40, 45, 45, 50, 61, 62, 63, 64, 65, 66 }, top.ConvertAll(e => e.time).ToArray());
		Assert.Equal(40, Unlocks.GetBestTimeForLevel(Unlocks.trackData[2]));
	}

	[Fact]
	public void TimeIsShownAsMinutesSecondsHundredths()
	{
		// Hundredths are cut rather than rounded: 75.456 s shows .45, not .46.
		Assert.Equal("01:15.45", GameGUI.FormatedTimeString(75.456f));
		Assert.Equal("00:00.00", GameGUI.FormatedTimeString(0));
		Assert.Equal("10:00.50", GameGUI.FormatedTimeString(600.5f));
	}

	[Fact]
	public void PayingRefusesAShortBalanceAndLeavesIt()
	{
		WELBELIXUtils.ReceiveCredits(300);
		// 301 against a balance of 300 is refused and takes nothing, so the exact 300 that follows
		// still clears to 0.
		Assert.False(WELBELIXUtils.PayCredits(301));
		Assert.Equal(300, WELBELIXUtils.GetCredits());
		Assert.True(WELBELIXUtils.PayCredits(300));
		Assert.Equal(0, WELBELIXUtils.GetCredits());
	}

	[Fact]
	public void PackNamesDifferOnlyForPackThreeOnIPhone()
	{
		Application.platform = RuntimePlatform.LinuxPlayer;
		// The names are read when the component is added, so the platform has to be set before
		// each AddComponent call.
		new GameObject("iap").AddComponent<M2HIAP>();
		Assert.Equal(new[] { "stacksofcash", "apileofcash", "abriefcaseofcash", "alotofcash", "morecash", "vaultfullofcash" }, M2HIAP.IAPNames);
		Application.platform = RuntimePlatform.IPhonePlayer;
		new GameObject("iap").AddComponent<M2HIAP>();
		Assert.Equal("alotofcash2", M2HIAP.IAPNames[3]);
		Application.platform = RuntimePlatform.LinuxPlayer;
	}

	[Fact]
	public void TutorialRunsItsSixStepsInOrderThenIsSaved()
	{
		Tutorial.StartTut();
		List<int> steps = new List<int>();
		// Records each state before stepping on, so the list holds every state the tutorial passes
		// through until it ends.
		while (Tutorial.DoingTutorial()) { steps.Add((int)Tutorial.state); Tutorial.NextTut(); }
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, steps);
		Assert.True(Tutorial.HasFinishedTutorial());
	}

	[Fact]
	public void ATrackOpensFirstOrBoughtOrByABronzeBeforeIt()
	{
		PlayerPrefs.SetFloat("BestTimeLevel_2", 60);
		PlayerPrefs.SetFloat("BestTimeLevel_5", 60.5f);
		PlayerPrefs.SetInt("BoughtTrack9", 1);
		// Medal data is loaded after the prefs are written. A 60 on track 2 is a bronze and opens
		// 3; 60.5 on track 5 is not, so 6 stays shut; track 1 stays shut with no time on 0.
		Unlocks.LoadMedalData();
		Assert.True(Unlocks.CanPlayTrack(0));
		Assert.False(Unlocks.CanPlayTrack(1));
		Assert.True(Unlocks.CanPlayTrack(3));
		Assert.False(Unlocks.CanPlayTrack(6));
		Assert.True(Unlocks.CanPlayTrack(9));
	}

	[Fact]
	public void SpecialOfferStartsItsClockThenComesADayLaterUntilAPayment()
	{
		MainMenu.SP = null;
		M2HIAP.doingSpecialOffer = false;
		Assert.False(M2HIAP.CheckSpecialOffer());
		string clock = PlayerPrefs.GetString("lastSpecialOffer");
		Assert.NotEqual("", clock);
		Assert.False(M2HIAP.CheckSpecialOffer());
		// Moves the saved clock back a day and a second, which makes the offer due.
		PlayerPrefs.SetString("lastSpecialOffer", (long.Parse(clock) - 24 * 3600 - 1).ToString());
		Assert.True(M2HIAP.CheckSpecialOffer());
		M2HIAP.doingSpecialOffer = true;
		Assert.False(M2HIAP.CheckSpecialOffer());
		// While an offer is running, the clock is left as it was; five seconds of slack allow for
		// the time between calls.
		Assert.Equal(clock, PlayerPrefs.GetString("lastSpecialOffer"), (a, b) => Math.Abs(long.Parse(a) - long.Parse(b)) < 5);
		M2HIAP.doingSpecialOffer = false;
		// A clock far in the past would make the offer due, so the false result is caused by the
		// payment flag.
		PlayerPrefs.SetString("lastSpecialOffer", "1");
		PlayerPrefs.SetInt("MadeAnyPayment", 1);
		Assert.False(M2HIAP.CheckSpecialOffer());
	}

	[Fact]
	public void EachBoughtProductCreditsItsOwnPack()
	{
		MainMenu.SP = null;
		// The pack amounts are distinct powers of ten, so a total of 111111 shows that each of the
		// six names, "alotofcash2" included, credited its own pack exactly once.
		Unlocks.IAPcredits = new[] { 1, 10, 100, 1000, 10000, 100000 };
		foreach (string name in new[] { "stacksofcash", "apileofcash", "abriefcaseofcash", "alotofcash2", "morecash", "vaultfullofcash" })
			M2HIAP.BoughtProduct(name);
		Assert.Equal(111111, WELBELIXUtils.GetCredits());
		Assert.Equal(1, PlayerPrefs.GetInt("MadeAnyPayment"));
	}

	[Fact]
	public void ACarsReasonNotToSellIsTheFirstRuleItBreaks()
	{
		// The object is built without running its constructor, and reflection reaches the private
		// check, so no scene is needed.
		object menu = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(MainMenu));
		System.Reflection.MethodInfo mayBuy = typeof(MainMenu).GetMethod("MayBuyCar", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		Func<string, int, bool, string> reason = (title, specials, web) => (string)mayBuy.Invoke(menu, new object[] { new CarStats(9, 9, title, "Car9", 1, 2, 1, 2, 1, 2, 0, 2, 100, specials, web) });
		Application.platform = RuntimePlatform.WindowsWebPlayer;
		Assert.StartsWith("This car is locked.", reason("LOCKED", 26, true));
		Assert.StartsWith("Find the special pick up in every track", reason("Bonus", 26, true));
		Assert.StartsWith("This car is available in the mobile version", reason("Bonus", 0, true));
		Assert.Equal("", reason("Bonus", 0, false));
		Application.platform = RuntimePlatform.LinuxPlayer;
		Assert.Equal("", reason("Bonus", 0, true));
	}
}
