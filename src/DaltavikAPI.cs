using System.Collections.Generic;
using UnityEngine;
using LitJson;
using Daltavik;

/// <summary>
/// Persistent front of the ad and settings service SDK. The app settings it receives rebuild the car
/// and track tables and the tunables (IAP credits and prices, upgrade costs, settings version).
/// </summary>
public class DaltavikAPI : MonoBehaviour, DaltavikAppSettingsListener
{
	public static DaltavikAPI SP;
	public DaltavikSDK instance;
	/// <summary>
	/// The settings' address: a file of the game under its Resources folder.
	/// </summary>
	public string settingsFile = "AppSettings.json";
	private JsonData settings;

	void Awake()
	{
		SP = this;
		DaltavikSettings config = new DaltavikSettings();
		config.SG_ENVIRONMENT_KEY = Enviroment.SG_ENVIRONMENT_LIVE_VALUE;
		config.SG_ENVIRONMENT_SETTINGS_URL_GET = new System.Uri(System.IO.Path.Combine(Application.dataPath, "Resources", settingsFile)).AbsoluteUri;
		config.SG_STORE_ID = GameSettings.WELBELIXBuildSettings.IsAmazon() ? Store.SG_STORE_AMAZON : GameSettings.WELBELIXBuildSettings.IsGooglePlay() ? Store.SG_STORE_GOOGLE_PLAY : Store.SG_STORE_IOS;
		instance = new DaltavikSDK(config, this);
	}

	void Start()
	{
		instance.RequestAppSettings();
	}

	public bool HasLoadedSettings()
	{
		return settings != null;
	}

	public void AppSettingsDidLoad(JsonData data)
	{
		settings = data;
		PrepareCarsMainMenu();
		PrepareTracksMainMenu();
	}

	public void AppSettingsDidFailWithError(string error)
	{
		Debug.LogError("App settings failed: " + error);
	}

	public void AppSettingsDidStartDownload()
	{
	}

	static float F(JsonData d)
	{
		return d.IsDouble ? (float)(double)d : (int)d;
	}

	/// <summary>
	/// Rebuilds the car table; the menu's spawner reloads each car.
	/// </summary>
	public void PrepareCarsMainMenu()
	{
		Unlocks.permanentLockedCars = 0;
		Dictionary<int, CarStats> cars = new Dictionary<int, CarStats>();
		foreach (JsonData c in settings["cars"])
		{
			cars[(int)c["ID"]] = new CarStats((int)c["ID"], (int)c["legacyCarID"], (string)c["title"], (string)c["prefabName"],
				(int)c["minTopspeed"], (int)c["maxTopspeed"], (int)c["minAccel"], (int)c["maxAccel"], (int)c["minHandling"], (int)c["maxHandling"],
				(int)c["minNitro"], (int)c["maxNitro"], (int)c["unlockCosts"], (int)c["requiredSpecials"], (bool)c["lockedInWeb"]);
		}
		Unlocks.carSpecs = cars;
		if (MainMenuCarSpawner.SP != null)
		{
			foreach (int id in cars.Keys)
				MainMenuCarSpawner.SP.ReloadCar(id);
		}
	}

	/// <summary>
	/// Rebuilds the track table, applies the other tunables and loads the medals.
	/// </summary>
	public void PrepareTracksMainMenu()
	{
		Unlocks.permanentLockedTracks = 0;
		Dictionary<int, TrackData> tracks = new Dictionary<int, TrackData>();
		foreach (JsonData t in settings["tracks"])
		{
			tracks[(int)t["ID"]] = new TrackData((int)t["ID"], (int)t["legacyHighscoreID"], (string)t["title"], (string)t["sceneName"], (bool)t["lockedForWeb"],
				(int)t["unlockCosts"], F(t["bronzeTime"]), F(t["silverTime"]), F(t["goldTime"]),
				(string)t["trackInfo_KM"], (string)t["trackInfo_jumps"], (string)t["trackInfo_corners"], (string)t["trackInfo_time"], (string)t["trackInfo_suggestedCar"]);
		}
		Unlocks.trackData = tracks;

		Unlocks.settingsVersion = (int)settings["settingsVersion"];
		Unlocks.upgradeCost_baseMultiplayer = (int)settings["upgradeCost_baseMultiplayer"];
		Unlocks.upgradeCost_carNrMultiplayer = (int)settings["upgradeCost_carNrMultiplayer"];
		Unlocks.skidGraceTime = F(settings["skidGraceTime"]);
		Unlocks.topSpeedBaseModified = (int)settings["topSpeedBaseModified"];
		Unlocks.topSpeedBaseMultiplier = (int)settings["topSpeedBaseMultiplier"];
		for (int i = 0; i < Unlocks.IAPcredits.Length; i++)
		{
			Unlocks.IAPcredits[i] = (int)settings["IAPcredits"][i];
			Unlocks.IAPprices[i] = F(settings["IAPprices"][i]);
		}
		Unlocks.IAPCurrency = (string)settings["IAPCurrency"];
		Unlocks.IAPSpecialOfferPercentage = (int)settings["IAPSpecialOfferPercentage"];
		Unlocks.LoadMedalData();
	}
}
