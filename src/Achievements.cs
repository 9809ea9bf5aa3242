/*
 * Tracks player achievements, storing each one as a flag in MINEVELPrefs keyed by the enum
 * member's name and keeping display titles and descriptions in two dictionaries. Awake publishes
 * the instance in SP and counts the flags already earned. Start finds the tagged player outside
 * the first two scenes, then waits frame by frame for DaltavikAPI.SP to report loaded settings
 * before filling the texts. Game code calls the public Check and Achieve methods with scores or
 * events, and each routes through CheckAchievement, which fires GetAchievement only for an
 * unearned achievement whose condition holds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Achievements : MonoBehaviour
{
    /// <summary>
    /// Member names double as persistence, analytics and social keys through ToString, and gold
    /// medal members are looked up by building their name as text, so renaming or removing a member
    /// loses stored progress or breaks that lookup.
    /// </summary>
    public enum Achievement
    {
        Achievement_Airtime_50,
        Achievement_Airtime_100,
        Achievement_Airtime_150,
        Achievement_Airtime_250,
        Achievement_Drift_50,
        Achievement_Drift_100,
        Achievement_Drift_250,
        Achievement_Drift_400,
        Achievement_Drift_500,
        Achievement_BoughtCars_2,
        Achievement_BoughtCars_5,
        Achievement_BoughtCars_ALL,
        Achievement_VehicleFullyUpgraded,
        Achievement_Credits,
        Achievement_GoldMedal_1,
        Achievement_GoldMedal_2,
        Achievement_GoldMedal_3,
        Achievement_GoldMedal_4,
        Achievement_GoldMedal_5,
        Achievement_GoldMedal_6,
        Achievement_GoldMedal_7,
        Achievement_GoldMedal_8,
        Achievement_GoldMedal_9,
        Achievement_GoldMedal_10,
        Achievement_GoldMedal_11,
        Achievement_GoldMedal_12,
        Achievement_GoldMedal_13,
        Achievement_GoldMedal_14,
        Achievement_GoldMedal_15,
        Achievement_GoldMedal_16,
        Achievement_GoldMedal_17,
        Achievement_GoldMedal_18,
        Achievement_GoldMedal_19,
        Achievement_GoldMedal_20,
        Achievement_GoldMedal_21,
        Achievement_GoldMedal_22,
        Achievement_GoldMedal_23,
        Achievement_GoldMedal_24,
        Achievement_GoldMedal_25,
        Achievement_GoldMedal_26,
        Achievement_AllLevelsBronze,
        Achievement_AllLevelsSilver,
        Achievement_AllLevelsGold,
        Achievement_5SpecialPickups,
        Achievement_AllSpecialPickups,
        Achievement_SpeedCamera250
    }

    /// <summary>
    /// Set in Awake, so it points at whichever instance woke last; other code reaches the
    /// achievement methods through it.
    /// </summary>
    public static Achievements SP; //singleton

    private GameObject player;
    /// <summary>
    /// Cached count of earned achievements, rebuilt from stored flags by
    /// RecalculateAchievementTotals on wake and after each new unlock.
    /// </summary>
    private int gotAchievements = 0;

    public Dictionary<Achievement, string> achieveTitles = new Dictionary<Achievement, string>();
    Dictionary<Achievement, string> achieveDescr = new Dictionary<Achievement, string>();

    /// <summary>
    /// Best scores seen by this instance, which are not saved; starting at -1 lets the first call
    /// with any non-negative score through.
    /// </summary>
    private int bestAir = -1;
    private int bestDrift = -1;

    /// <summary>
    /// Counts registered titles, so it is 0 until FillAchieveTexts has run and includes gold medal
    /// entries only for tracks that were available then.
    /// </summary>
    int totalAchievements
    {
        get
        {
            return achieveTitles.Count;
        }
    }

    void Awake()
    {
        SP = this;
        RecalculateAchievementTotals();
    }

    /// <summary>
    /// Runs as a coroutine so it can yield once per frame until settings are loaded; until the
    /// texts are filled, GetAchievTitle and GetAchievDescr return "error".
    /// </summary>
    IEnumerator Start()
    {
        // Scene indices 0 and 1 are treated as menus, matching the check in GetAchievement; only
        // higher scenes need a player object.
        if (Application.loadedLevel <= 1)
        {
            //main menu
        }
        else
        {
            player = GameObject.FindGameObjectWithTag("Player");

            if( player == null )
            {
                Debug.LogError("No playerobj found!");
            }
        }

        Debug.Log(DaltavikAPI.SP + "is ach");

        while( !DaltavikAPI.SP.HasLoadedSettings())
        {
            yield return 0;
        }


        FillAchieveTexts();
    }

    /// <summary>
    /// Walks every enum member and counts those whose stored flag reads 1.
    /// </summary>
    private void RecalculateAchievementTotals()
    {
        gotAchievements = 0;
        foreach (Achievements.Achievement a in System.Enum.GetValues(typeof(Achievements.Achievement)))
        {
            if (GotAchievement(a))
                gotAchievements++;
        }
    }

    /// <summary>
    /// Uses Dictionary.Add, which throws on a key already present, so this must run only once per
    /// instance.
    /// </summary>
    void FillAchieveTexts()
    {
        achieveTitles.Add(Achievement.Achievement_Airtime_50, "50 Airtime");
        achieveDescr.Add(Achievement.Achievement_Airtime_50, "Gain over 50 points in airtime");
        achieveTitles.Add(Achievement.Achievement_Airtime_100, "100 Airtime");
        achieveDescr.Add(Achievement.Achievement_Airtime_100, "Gain over 100 points in airtime");
        achieveTitles.Add(Achievement.Achievement_Airtime_150, "150 Airtime");
        achieveDescr.Add(Achievement.Achievement_Airtime_150, "Gain over 150 points in airtime");
        achieveTitles.Add(Achievement.Achievement_Airtime_250, "250 Airtime");
        achieveDescr.Add(Achievement.Achievement_Airtime_250, "Gain over 250 points in airtime");
        achieveTitles.Add(Achievement.Achievement_Drift_50, "50 Drift");
        achieveDescr.Add(Achievement.Achievement_Drift_50, "Gain over 50 points drifting");
        achieveTitles.Add(Achievement.Achievement_Drift_100, "100 Drift");
        achieveDescr.Add(Achievement.Achievement_Drift_100, "Gain over 100 points drifting");
        achieveTitles.Add(Achievement.Achievement_Drift_250, "250 Drift");
        achieveDescr.Add(Achievement.Achievement_Drift_250, "Gain over 250 points drifting");
        achieveTitles.Add(Achievement.Achievement_Drift_400, "400 Drift");
        achieveDescr.Add(Achievement.Achievement_Drift_400, "Gain over 400 points drifting");
        achieveTitles.Add(Achievement.Achievement_Drift_500, "500 Drift");
        achieveDescr.Add(Achievement.Achievement_Drift_500, "Gain over 500 points drifting");
        achieveTitles.Add(Achievement.Achievement_BoughtCars_2, "First purchase");
        achieveDescr.Add(Achievement.Achievement_BoughtCars_2, "Buy your first car");
        achieveTitles.Add(Achievement.Achievement_BoughtCars_5, "Need a new garage?");
        achieveDescr.Add(Achievement.Achievement_BoughtCars_5, "Buy 5 cars");
        achieveTitles.Add(Achievement.Achievement_BoughtCars_ALL, "Out of stock");
        achieveDescr.Add(Achievement.Achievement_BoughtCars_ALL, "Buy all cars");
        achieveTitles.Add(Achievement.Achievement_VehicleFullyUpgraded, "Pimped out");
        achieveDescr.Add(Achievement.Achievement_VehicleFullyUpgraded, "Fully upgrade a car");
        achieveTitles.Add(Achievement.Achievement_Credits, "Credits shown");
        achieveDescr.Add(Achievement.Achievement_Credits, "Open the credits screen");

        Debug.Log("ACC");

        // Legacy IDs 0 through 25 map onto the 26 gold medal members; for example legacy ID 4
        // becomes Achievement_GoldMedal_5, titled with that track's title. Tracks that are not
        // available get no text.
        for (int legacyID = 0; legacyID <= 25; legacyID++)
        {
            if( Unlocks.GetTrackDataByLegacyID(legacyID).available )
            {
                //gold medal achievements are numbered from 1, legacy highscore IDs from 0
                Achievement achieveForLevel = (Achievement)System.Enum.Parse(typeof(Achievement), "Achievement_GoldMedal_" + (legacyID + 1), true);
                FillAchText(achieveForLevel, "Gold medal at " + Unlocks.GetTrackDataByLegacyID(legacyID).title, "Beat the target time for the gold medal");
            }
        }

        FillAchText(Achievement.Achievement_AllLevelsBronze, "Completed bronze", "Beat the bronze target times for all levels");
        FillAchText(Achievement.Achievement_AllLevelsSilver, "Completed silver", "Beat the silver target times for all levels");
        FillAchText(Achievement.Achievement_AllLevelsGold, "Completed gold", "Beat the gold target times for all levels");

        FillAchText(Achievement.Achievement_5SpecialPickups, "5 Special pickups", "Find the special pickup in 5 levels");
        FillAchText(Achievement.Achievement_AllSpecialPickups, "All Special pickups", "Find all special pickups");
        FillAchText(Achievement.Achievement_SpeedCamera250, "Speed camera", "Pass the speed camera with 250km/h");

    }

    /// <summary>
    /// Adds to both dictionaries together so titles and descriptions stay keyed alike; a repeated
    /// key throws before the description is added.
    /// </summary>
    void FillAchText(Achievement a, string title, string desc)
    {
        achieveTitles.Add(a, title);
        achieveDescr.Add(a, desc);
    }

    /// <summary>
    /// Logs and returns "error" instead of throwing when no title is registered, for example before
    /// Start has filled the texts or for the gold medal of an unavailable track.
    /// </summary>
    public string GetAchievTitle(Achievement a)
    {
        if (!achieveTitles.ContainsKey(a))
        {
            Debug.Log("No title for achiev" + a);
            return "error";
        }
        return achieveTitles[a];
    }

    public string GetAchievDescr(Achievement a)
    {
        if (!achieveDescr.ContainsKey(a))
        {
            Debug.Log("No desc for achiev" + a);
            return "error";
        }
        return achieveDescr[a];
    }

    public int GetGotAchievements()
    {
        return gotAchievements;
    }

    public int GetTotalAchievements()
    {
        return totalAchievements;
    }

    //======================================


    public void CheckAirTime(int bonus)
    {
        // A score equal to the best still passes, and a lower score skips the threshold checks.
        // Thresholds are strict: a bonus of 120 earns 50 and 100 but not 150, and exactly 50 earns
        // nothing.
        if (bestAir > bonus) return;
        bestAir = bonus;

        CheckAchievement(Achievement.Achievement_Airtime_50, bonus > 50);
        CheckAchievement(Achievement.Achievement_Airtime_100, bonus > 100);
        CheckAchievement(Achievement.Achievement_Airtime_150, bonus > 150);
        CheckAchievement(Achievement.Achievement_Airtime_250, bonus > 250);
    }

    public void CheckDrift(int driftbonus)
    {
        // Same rule as air time, with five tiers; a driftbonus of 400 earns 50, 100 and 250 but
        // not 400, because the comparisons are strict.
        if (bestDrift > driftbonus) return;
        bestDrift = driftbonus;

        CheckAchievement(Achievement.Achievement_Drift_50, driftbonus > 50);
        CheckAchievement(Achievement.Achievement_Drift_100, driftbonus > 100);
        CheckAchievement(Achievement.Achievement_Drift_250, driftbonus > 250);
        CheckAchievement(Achievement.Achievement_Drift_400, driftbonus > 400);
        CheckAchievement(Achievement.Achievement_Drift_500, driftbonus > 500);
    }

    public void AchieveBoughtCar() //since it's unlocked cars, you need to call this when unlocking a car.
    {
        // Counts come from Unlocks at call time, so one call can award several tiers at once; the
        // last tier needs the unlocked count to equal the available total exactly.
        CheckAchievement(Achievement.Achievement_BoughtCars_2, Unlocks.GetUnlockedCars() >= 2);
        CheckAchievement(Achievement.Achievement_BoughtCars_5, Unlocks.GetUnlockedCars() >= 5);
        CheckAchievement(Achievement.Achievement_BoughtCars_ALL, Unlocks.GetUnlockedCars() == Unlocks.GetTotalAvailableCars());
    }

    public void AchieveFullyUpgradedVehicle()
    {
        // Passes a true condition, so the only gate is whether the flag is already stored.
        CheckAchievement(Achievement.Achievement_VehicleFullyUpgraded, true);
    }

    public void AchieveGetOpenedCreditsScreen()
    {
        CheckAchievement(Achievement.Achievement_Credits, true);
    }

    public void AchieveGetSpeedcam(float speed)
    {
        // Unlike the score thresholds, this one is inclusive: exactly 250.0 qualifies.
        CheckAchievement(Achievement.Achievement_SpeedCamera250, speed >= 250.0f);
    }

    public void AchieveGetSpecials() //call whenever you get a special.
    {
        CheckAchievement(Achievement.Achievement_5SpecialPickups, Unlocks.GetTotalSpecials() >= 5);
        // The "all" tier compares the specials total against the number of available tracks, which
        // means one special per track.
        CheckAchievement(Achievement.Achievement_AllSpecialPickups, Unlocks.GetTotalSpecials() >= Unlocks.GetTotalAvailableTracks());
    }

    public void AchieveMedalForLevel(TrackData level)
    {
        //For gold:

        if( (Unlocks.GetMedalForLevel(level.ID)) == Unlocks.Medals.Gold)
        {
            // The +1 mapping matches FillAchieveTexts; Enum.Parse throws if the built name is not
            // a member, so legacyHighscoreID must lie in 0 to 25.
            Achievement achieveForLevel = (Achievement)System.Enum.Parse(typeof(Achievement), "Achievement_GoldMedal_" + (level.legacyHighscoreID+1), true);
            CheckAchievement(achieveForLevel, true);            
        }

        //for g/s/b:

        int totalBronzeMedals = 0;
        // Loop indices are passed to GetMedalForLevel as level IDs, from 0 up to the available
        // track count. The >= comparisons count a level toward each tier at or below its medal in
        // the Medals enum's order, so a gold level also counts for silver and bronze.
        for ( int i = 0; i < Unlocks.GetTotalAvailableTracks(); i++)
        {
            if (Unlocks.GetMedalForLevel(i) >= Unlocks.Medals.Bronze)
            {
                totalBronzeMedals++;
            }
        }

        int totalSilverMedals = 0;
        for (int i = 0; i < Unlocks.GetTotalAvailableTracks(); i++)
        {
            if (Unlocks.GetMedalForLevel(i) >= Unlocks.Medals.Silver)
            {
                totalSilverMedals++;
            }
        }

        int totalGoldMedals = 0;
        for (int i = 0; i < Unlocks.GetTotalAvailableTracks(); i++)
        {
            if (Unlocks.GetMedalForLevel(i) >= Unlocks.Medals.Gold)
            {
                totalGoldMedals++;
            }
        }

        // A tier unlocks when every available track has reached it; with 10 tracks and 10 gold
        // levels, all three tiers are awarded.
        CheckAchievement(Achievement.Achievement_AllLevelsBronze, totalBronzeMedals >= Unlocks.GetTotalAvailableTracks());
        CheckAchievement(Achievement.Achievement_AllLevelsSilver, totalSilverMedals >= Unlocks.GetTotalAvailableTracks());
        CheckAchievement(Achievement.Achievement_AllLevelsGold, totalGoldMedals >= Unlocks.GetTotalAvailableTracks());
    }

    //======================================

    private void CheckAchievement(Achievement achievement, bool condition)
    {
        // Checking the stored flag first keeps an earned achievement from being posted or shown
        // again.
        if (!GotAchievement(achievement) && condition)
        {
            GetAchievement(achievement);
        }
    }

    /// <summary>
    /// Static so other code can query a flag without an instance; an unset key reads as 0, meaning
    /// not earned.
    /// </summary>
    public static bool GotAchievement(Achievement achievement)
    {
        return MINEVELPrefs.GetInt(achievement.ToString(), 0) == 1;
    }

    private void GetAchievement(Achievement achievement)
    {
        // The flag is saved after analytics and social posting, and the title is read afterwards;
        // if the texts are not filled yet, the popup shows "error".
        MINEVELAnalyticsLayer.TrackEvent("game.objective.achievement", achievement.ToString(), achievement.ToString());
        MINEVELSocialPlugins.SP.PostAchievement(achievement.ToString());
        MINEVELPrefs.SetInt(achievement.ToString(), 1);

        string readableAchieve = GetAchievTitle(achievement);

        // Scenes above 1 show the popup through NGUIhooks.SP; menu scenes run MainMenu.SP's
        // coroutine on this component instead.
        if (Application.loadedLevel > 1)
        { //levels
            NGUIhooks.SP.ShowAchievment(readableAchieve);
        }
        else
        { //mainmenu
            StartCoroutine(MainMenu.SP.ShowNewAchievement(readableAchieve));
        }

        ReportAchievement(achievement.ToString(), 100);
        // Recounting after SetInt picks up the new flag, so GetGotAchievements reflects it at
        // once.
        RecalculateAchievementTotals();
    }

    void ReportAchievement(string title, int progress)
    {
    }

    void ReportGCAchievement(string achieve, int progress)
    {
    }
}
