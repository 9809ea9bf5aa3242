/*
 * Holds static car and track tables plus progress saved through MINEVELPrefs: bought tracks,
 * unlocked cars, specials, best times and local top ten lists. CarStats and TrackData constructors
 * read stored upgrade levels and add to the static permanent-lock counters, which the
 * available-car and available-track totals subtract. LoadMedalData rebuilds the in-memory medal
 * list from stored best times and must run before CanPlayTrack, GetMedalForLevel or SubmitNewTime
 * index that list. SubmitNewTime stores a run in the local top ten, which may save a new best
 * time, then upgrades the in-memory medal when the run earns a better one.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarStats {

	public int ID, legacyCarID;
	public string title, prefabName;
	public int minTopspeed, maxTopspeed;
	public int minAccel, maxAccel;
	public int minHandling, maxHandling;
	public int minNitro, maxNitro;
	public int unlockCosts;
	public int requiredSpecials;
	public bool lockedInWeb;

	public CarStats(int carID, int legacyCarID, string carTitle, string prefabName, int minS, int maxS, int minA, int maxA, int minH, int maxH, int minN, int maxN, int unlockCosts, int requiredSpecials, bool lockedInWeb){
		this.ID = carID;
		this.legacyCarID = legacyCarID;
		this.title = carTitle;
		this.prefabName = prefabName;
		
		// Minimum stats come from stored upgrades keyed by car ID, falling back to the constructor
		// values; maximums are taken as given.
		minTopspeed = MINEVELPrefs.GetInt("carS" + ID, minS);
		maxTopspeed = maxS;
		minAccel = MINEVELPrefs.GetInt("carA" + ID, minA);
		maxAccel = maxA;
		minHandling = MINEVELPrefs.GetInt("carH" + ID, minH);
		maxHandling = maxH;
		minNitro = MINEVELPrefs.GetInt("carN" + ID, minN);
		maxNitro = maxN;
		this.unlockCosts = unlockCosts;
		this.requiredSpecials = requiredSpecials;

		// Outside the web player, the web lock is cleared before it is stored and counted.
		if(!Application.isWebPlayer)
			lockedInWeb = false;

		this.lockedInWeb = lockedInWeb;

		if(title.Contains("LOCKED") || lockedInWeb){
			// Counted once per construction, so building the same car twice counts it twice.
			Unlocks.permanentLockedCars++;
		}
	}

}
public class TrackData {

	public int ID, legacyHighscoreID;
	public string title, sceneName; 
	public bool available;
	public int unlockCosts;
	public float bronzeTime, silverTime, goldTime;
	public string trackInfo_KM, trackInfo_jumps, trackInfo_corners, trackInfo_time, trackInfo_suggestedCar;

	public TrackData(int ID, int legacyHighscoreID, string title, string sceneName, bool lockedForWeb, int unlockCosts, float bronzeTime, float silverTime, float goldTime, 
		string trackInfo_KM, string trackInfo_jumps, string trackInfo_corners, string trackInfo_time, string trackInfo_suggestedCar){
		this.ID = ID;
		this.legacyHighscoreID = legacyHighscoreID;
		this.title = title;
		this.sceneName = sceneName;

		// A track is unavailable only when it is web-locked and the game runs in the web player.
		available = !lockedForWeb || !Application.isWebPlayer;
		this.unlockCosts = unlockCosts;
		this.bronzeTime = bronzeTime;
		this.silverTime = silverTime;
		this.goldTime = goldTime;

		// track Info:
		this.trackInfo_KM = trackInfo_KM;
		this.trackInfo_jumps = trackInfo_jumps;
		this.trackInfo_corners = trackInfo_corners;
		this.trackInfo_time = trackInfo_time;
		this.trackInfo_suggestedCar = trackInfo_suggestedCar;

		if(!available){
			Unlocks.permanentLockedTracks++;
		}

	}
	
}

public class Unlocks : MonoBehaviour {
	
	public enum Medals{
			none = 0,
			Bronze = 1,
			Silver = 2,
			Gold = 3
		}
	/// <summary>
	/// Incremented by the CarStats and TrackData constructors and subtracted from the totals.
	/// </summary>
	public static int permanentLockedCars = 0, permanentLockedTracks = 0;

	public static int settingsVersion = 0;

	public static int 	upgradeCost_baseMultiplayer = 100,
				upgradeCost_carNrMultiplayer = 20;
				
	public static float skidGraceTime = 0.5f;

	// stats
	private static List<Medals> medals = new List<Medals>();
	private static List<float> bestTimes = new List<float>();

	public static Dictionary<int, CarStats> carSpecs = new Dictionary<int, CarStats>();
	public static Dictionary<int, TrackData> trackData = new Dictionary<int, TrackData>();
	
	/// <summary>
	/// Parallel arrays: credit pack i sells at IAPprices[i].
	/// </summary>
	public static int[] IAPcredits = new int[6]{ 7500, 25000, 50000, 150000, 350000, 600000 };
	public static float[] IAPprices = new float[6]{ 0.99f, 2.99f, 4.99f, 9.99f, 19.99f, 34.99f };
	public static string IAPCurrency = "USD";
	public static int IAPSpecialOfferPercentage = 120;
	public static int topSpeedBaseModified = 0;
	public static int topSpeedBaseMultiplier = 0;
	/// <summary>
	/// getMedalCount sums medal values, so gold counts 3; both fields are rebuilt by LoadMedalData.
	/// </summary>
	public static int getMedalCount = 0, getUnlockedLevels = 0;
	
	// Use this for initialization
	static Unlocks () {
		// start car:
		MINEVELPrefs.SetInt("UnlockedCar_" + 0, 1);
	}
	
	//--------------------------------------------- TRACKS! -------------------------------------------------

	public static bool CanPlayTrack(int page){
		// Track 0 short-circuits before the previous-track lookup, which would otherwise ask for
		// index -1. Other tracks need a purchase, a bronze or better on the track before, or the
		// global unlock flag.
		return page == 0 ||
			MINEVELPrefs.GetInt("BoughtTrack" + page, 0) == 1 || 
				(trackData[page].available && GetMedalForLevel(page - 1) >= Medals.Bronze) || MainMenu.UNLOCK_ALL;
	}
	
	public static bool BuyTrack(int trackNR){
		int cost = GetLevelUnlockCosts(trackNR);
		// The purchase flag is stored only when the credits transaction succeeds.
		if(MainMenu.SP.CreditsTransaction(cost)){
			MINEVELPrefs.SetInt("BoughtTrack" + trackNR, 1);
			return true;
		}
		return false;
	}
	
	public static int GetLevelUnlockCosts(int nr){
		return trackData[nr].unlockCosts;
	}
		
	public static string GetLevelName(int nr){
		return trackData[nr].title;
	}
	
	public static string GetLevelKM(int nr){
		return trackData[nr].trackInfo_KM;
	}
	
	public static string GetRequiredCar(int nr){
		return trackData[nr].trackInfo_suggestedCar;
	}
	
	
	public static string GetLevelCorners(int nr){
		return trackData[nr].trackInfo_corners;
	}
	
	public static string GetLevelJumps(int nr){
		return trackData[nr].trackInfo_jumps;
	}
	
	public static string GetLevelSetting(int nr){
		return trackData[nr].trackInfo_time;
	}
	
	//------------------------------------------------ CARS! ---------------------------------------------
	
	public static CarStats GetCarStats(int car){
		if(carSpecs.ContainsKey(car))
			return carSpecs[car];
		Debug.Log("CarStats not found!");
		// Unknown IDs fall back to car 0, which therefore must exist.
		return carSpecs[0];
	}
	
	public static int GetTotalCars(){
		return carSpecs.Count;
	}
	
	public static int GetTotalAvailableCars(){
		return carSpecs.Count - permanentLockedCars;
	}
	public static int GetTotalAvailableTracks(){
		return GetTotalLevels() - permanentLockedTracks;
	}
	
	public static bool UnlockedAllCars(){
		return GetUnlockedCars() >= GetTotalAvailableCars();
	}
	
	//----------------------------------------------- SPECIAL! ------------------------------------------
	
	
	public static int GetTotalLevels(){
		// Fixed count, not derived from trackData, so the loops that use it need keys 0 to 25 to
		// exist.
		return 26;
	}
	
	public static bool HasSpecialPickupForLevel(TrackData lvl){
		return MINEVELPrefs.GetInt("special" + lvl.legacyHighscoreID, 0) == 1;	
	}
	public static void GetSpecialPickupForLevel(TrackData lvl){
		MINEVELPrefs.SetInt("special" + lvl.legacyHighscoreID, 1);
		Achievements.SP.AchieveGetSpecials();
	}
	
	public static int GetTotalSpecials(){
		int count = 0;
		for(int i = 0; i < GetTotalLevels(); ++i){
			if(HasSpecialPickupForLevel(trackData[i])){
				count ++;
			}
		}
		return count;
	}
	
	public static TrackData GetCurrentTrack(){
		for(int i = 0; i < trackData.Count; ++i){
			// Matches on title rather than sceneName; in reverse mode a scene "TrackA" gives
			// "TrackA(R)". A failed match logs and falls back to track 0.
			if(GetCurrentSceneIdentifier() == trackData[i].title){
				return trackData[i];
			}
		}	
		Debug.LogError("ERROR!!");
		return trackData[0];
	}

	public static TrackData GetTrackDataByLegacyID(int legacyID){
		for(int i = 0; i < trackData.Count; ++i){
			if(legacyID == trackData[i].legacyHighscoreID){
				return trackData[i];
			}
		}	
		Debug.LogError("ERROR!!");
		// Unlike GetCurrentTrack, a failed lookup returns null.
		return null;
	}

	public static string GetCurrentSceneIdentifier(){
		string current = Application.loadedLevelName;
		if(GameSettings.reverseMode)
			current += "(R)";
		return current;
	}
	
	//--------------------------------------------------- MEDALS! ---------------------------------
	
		
	// Load medals
	public static void LoadMedalData()
	{
		bestTimes.Clear();
		medals.Clear();
		getMedalCount = 0;
		getUnlockedLevels = 0;
		
		for(int i = 0; i < GetTotalLevels(); i++){
			
			// get and save stats
			float time = MINEVELPrefs.GetFloat("BestTimeLevel_" + trackData[i].legacyHighscoreID, -1);
			bestTimes.Add(time);
			Medals medal = Medals.none;
			// A missing time reads as -1 and gives no medal and no unlocked level. Example with
			// gold 60, silver 70 and bronze 80: a time of 65 yields Silver and adds 2. A time of
			// 90 yields none but still counts as an unlocked level.
			if(time > 0){
				if(time <= trackData[i].goldTime)
					medal = Medals.Gold;
				else if(time <= trackData[i].silverTime)
					medal = Medals.Silver;
				else if(time <= trackData[i].bronzeTime)
					medal = Medals.Bronze;
				
 
				getMedalCount += (int)medal;
				getUnlockedLevels ++;
			}
			medals.Add(medal);	
		}
		
		// At least one level always counts as unlocked, even with no recorded times.
		getUnlockedLevels = Mathf.Max(1, getUnlockedLevels);
		
	}
	
	public static Medals GetMedalForLevel(int level){
		// The list is filled in key order but read here by the track's ID field, so the two must
		// line up.
		return medals[trackData[level].ID];	
	}
	public static float GetBestTimeForLevel(TrackData level){
		return MINEVELPrefs.GetFloat("BestTimeLevel_" + level.legacyHighscoreID, -1);
	}
	
	public static Medals SubmitNewTime(int level, float time){
		TrackData lvlInfo = trackData[level];

		Leaderboards.forceScoreRefresh = true;
		
		AddToRankedList(level, time);
		Medals medal = GetMedalForLevelAndTime(level, time);
		// Only an upgrade is kept, and only in memory; LoadMedalData recomputes it from the stored
		// best time.
		if(medals[level] != medal && medals[level] < medal){ 
			// save the medal
			medals[level] = medal;
			
			Achievements.SP.AchieveMedalForLevel(lvlInfo);
			return medal;
		}
		return Medals.none;
	}

	public static Medals GetMedalForLevelAndTime(int level, float time){
		Medals medal = Medals.none;
		if(time <= trackData[level].goldTime)
			medal = Medals.Gold;
		else if(time <= trackData[level].silverTime)
			medal = Medals.Silver;
		else if(time <= trackData[level].bronzeTime)
			medal = Medals.Bronze;
		return medal;
	}

	
	public static int GetCreditsForMEdalAndLevel(int level, Medals med){
		// Example for level 2: base 3000 pays 1500 for gold or any other medal outside silver and
		// bronze, 900 for silver and 600 for bronze.
		int credits = (level + 1) * 1000;
		int returnCreds = (int)(credits * 0.5f);
		if(med == Medals.Silver){
			returnCreds = (int)(credits * 0.3f);
		}else if(med == Medals.Bronze){
			returnCreds = (int)(credits * 0.2f);
		}
		return returnCreds;
	}
	
	public static int GetTotalCreditsForMEdalAndLevel(int level, Medals unlockedMedal, Medals currentMedal){
		int credits = 0;
		// Pays the new medal plus each lower tier not yet held. For level 2, going from none to
		// gold pays 1500 + 900 + 600 = 3000; going from bronze to gold pays 1500 + 900.
		if(unlockedMedal != currentMedal)
			credits += GetCreditsForMEdalAndLevel(level, unlockedMedal);
		// if we have gold already, then no extra creds are required
		if(unlockedMedal > Medals.Silver && currentMedal < Medals.Silver){
			credits += GetCreditsForMEdalAndLevel(level, Medals.Silver);
		}
		
		if(unlockedMedal > Medals.Bronze && currentMedal < Medals.Bronze){
			credits += GetCreditsForMEdalAndLevel(level, Medals.Bronze);
		}
					
		return credits;
	}

	public static float GetTimeFor(TrackData level, Medals medal){
		if(medal == Medals.Bronze)
			return level.bronzeTime;
		else if(medal == Medals.Silver)
			return level.silverTime;
		else if(medal == Medals.Gold)
			return level.goldTime;
			
		// -1 means no target time for Medals.none.
		return -1;		
	}
	
	//----------------------------------------------------- CARS! ---------------------------------
	
	public static void UnlockCar(CarStats car){
		// The flag is keyed by legacyCarID, so the static constructor's "UnlockedCar_0" covers the
		// car whose legacy ID is 0.
		MINEVELPrefs.SetInt("UnlockedCar_" + car.legacyCarID, 1);
		Achievements.SP.AchieveBoughtCar();
	}
	
	public static bool HasUnlockedCar(CarStats car){
		return MINEVELPrefs.GetInt("UnlockedCar_" + car.legacyCarID, 0) == 1;
	}
	
	
	public static int GetUnlockedCars(){
		
		int cars = 0;
		for(int i = 0; i < GetTotalCars(); i++){
			// IDs missing from carSpecs resolve to car 0 through GetCarStats.
			if(HasUnlockedCar(Unlocks.GetCarStats(i))){
				cars++;
			}
		}
		return cars;
	}
	
	//------------------------------------------------ RANKED LISTS! ---------------------------------
	public class ScoreEntry: System.IComparable<ScoreEntry>{
		public int rank = -1;
		public float time;
		public string name;
		public string displayName;
		public string playerID;
		public bool isMine;
		public bool isFriend;
		public Texture texture;

		public int CompareTo(ScoreEntry other){
			// Sorts by ascending time, so the fastest entry comes first.
			return this.time.CompareTo(other.time);
		}
	}

	public static void AddToRankedList(int levelNR, float time)
	{
		TrackData level = trackData[levelNR];
		
		List<ScoreEntry> newtop = GetLocalTop10(level);
			
		int place = 0;
		for(place = 0; place < 10 && place < newtop.Count; place++){
			// Ties go after existing equal times: with [50, 60, 70], a new 60 lands at index 2. If
			// ten entries are all at or below the new time, it lands at index 10 and SaveTop10
			// drops it.
			if(newtop[place].time > time){
				break;
			}
		}

		ScoreEntry entry = new ScoreEntry();
		entry.rank = place + 1;
		entry.time = time;
		entry.name = MINEVELPrefs.GetString("playerName", "You");
		entry.isMine = true;
		newtop.Insert(place, entry);
		
		SaveTop10(level, newtop);
		
		// Only a first-place insert updates the stored best time that medals are derived from.
		if(place == 0){
			// we got the best time...	
			MINEVELPrefs.SetFloat("BestTimeLevel_" + level.legacyHighscoreID, time);
		}
	}
	
	public static List<ScoreEntry> GetLocalTop10(TrackData level){
		
		List<ScoreEntry> newtop = new List<ScoreEntry>();
		for(int i = 0; i < 10; i++){
			// smallest time is the best..
			float entryTime = MINEVELPrefs.GetFloat("LocalScores_" + level.legacyHighscoreID + "_" + i, 0);
			// A missing key reads as 0 and ends the list. Only times are stored, so every entry
			// gets the current player name.
			if(entryTime == 0)
				break;
			ScoreEntry entry = new ScoreEntry();
			entry.rank = i + 1;
			entry.time = entryTime;
			entry.name = MINEVELPrefs.GetString("playerName", "Player");
			
			newtop.Add(entry);
		}
		return newtop;
	}

	
	// only supports total of 10 entries.
	public static void SaveTop10(TrackData level, List<ScoreEntry> newtop){
		for(int i = 0; i < 10; i++){
			
			if(i < newtop.Count){
				ScoreEntry entry = newtop[i];
				MINEVELPrefs.SetFloat("LocalScores_" + level.legacyHighscoreID + "_" + i, entry.time);
			}else{
				// Clears slots past the list's end, so a shorter list leaves no stale times
				// behind.
				MINEVELPrefs.DeleteKey("LocalScores_" + level.legacyHighscoreID + "_" + i);
			}
		}
	}

	


	public static bool WeHaveFriendsOrWorldHighscore(){
		if(GameSettings.WELBELIXBuildSettings.IsAmazon() || Application.platform == RuntimePlatform.IPhonePlayer)
			return true;
		return false;
	}

}
