using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns each car of the garage on its own turntable, one carSpacing apart along x, keeps each
/// car's colour (15, saved per car) and look, and remembers the car that is raced.
/// </summary>
public class MainMenuCarSpawner : MonoBehaviour
{
	public static MainMenuCarSpawner SP;
	/// <summary>
	/// The car raced: set by SelectCar and saved as "LastSelectedCar".
	/// </summary>
	public static CarStats selectedCarStat;
	public float carSpacing = 10;
	public Color lockedColor = new Color(0.1f, 0.1f, 0.1f, 1);

	private Dictionary<int, Transform> turntables = new Dictionary<int, Transform>();
	static readonly Color[] colors = {
		new Color(0.8f, 0.1f, 0.1f), new Color(0.1f, 0.3f, 0.8f), new Color(0.1f, 0.6f, 0.2f), new Color(0.95f, 0.8f, 0.1f), new Color(0.95f, 0.5f, 0.1f),
		new Color(0.5f, 0.1f, 0.6f), new Color(1, 1, 1), new Color(0.15f, 0.15f, 0.15f), new Color(0.6f, 0.6f, 0.65f), new Color(0.1f, 0.7f, 0.8f),
		new Color(0.9f, 0.4f, 0.6f), new Color(0.45f, 0.25f, 0.1f), new Color(0.5f, 0.8f, 0.1f), new Color(0.1f, 0.1f, 0.4f), new Color(0.6f, 0.05f, 0.2f) };

	void Awake()
	{
		SP = this;
	}

	public static Color GetColorByNumber(int n)
	{
		return colors[((n % colors.Length) + colors.Length) % colors.Length];
	}

	public int GetCarColorNR(CarStats car)
	{
		return MINEVELPrefs.GetInt("CarColor" + car.ID, 0);
	}

	public Transform GetCarInstantiatedTrans(int page)
	{
		Transform t;
		return turntables.TryGetValue(page, out t) ? t : null;
	}

	/// <summary>
	/// Spawns the car anew from its prefab: its colour, plates and wheels, or the locked look.
	/// </summary>
	public void ReloadCar(int id)
	{
		CarStats car = Unlocks.GetCarStats(id);
		if (id == MINEVELPrefs.GetInt("LastSelectedCar", 0))
			selectedCarStat = car;
		Transform old = GetCarInstantiatedTrans(id);
		if (old != null)
			Destroy(old.gameObject);

		GameObject turntable = new GameObject("Turntable" + id);
		turntable.transform.position = transform.position + new Vector3(id * carSpacing, 0, 0);
		turntable.AddComponent<Rotator>();
		turntables[id] = turntable.transform;

		GameObject prefab = (GameObject)Resources.Load(car.prefabName, typeof(GameObject));
		if (prefab == null)
			return;
		GameObject carObject = (GameObject)Instantiate(prefab, turntable.transform.position, turntable.transform.rotation);
		carObject.transform.parent = turntable.transform;
		PaintCar(car);
		SetNumberPlates(MINEVELPrefs.GetString("playerName", "Player"));
		if (Unlocks.HasUnlockedCar(car) && car.minTopspeed >= car.maxTopspeed)
			FullyUpgradedPart(car, "S");
	}

	void PaintCar(CarStats car)
	{
		Transform t = GetCarInstantiatedTrans(car.ID);
		if (t == null) return;
		Color color = Unlocks.HasUnlockedCar(car) ? GetColorByNumber(GetCarColorNR(car)) : lockedColor;
		foreach (Renderer r in t.GetComponentsInChildren<Renderer>())
		{
			if (r.name.Contains("Body"))
				r.material.color = color;
		}
	}

	public void NextCarColor(int page)
	{
		CarStats car = Unlocks.GetCarStats(page);
		MINEVELPrefs.SetInt("CarColor" + car.ID, (GetCarColorNR(car) + 1) % colors.Length);
		PaintCar(car);
	}

	public void PrevCarColor(int page)
	{
		CarStats car = Unlocks.GetCarStats(page);
		MINEVELPrefs.SetInt("CarColor" + car.ID, (GetCarColorNR(car) + colors.Length - 1) % colors.Length);
		PaintCar(car);
	}

	public void SetNumberPlates(string name)
	{
		foreach (Transform t in turntables.Values)
		{
			if (t == null) continue;
			foreach (TextMesh plate in t.GetComponentsInChildren<TextMesh>())
				plate.text = name;
		}
	}

	public void SelectCar(int page)
	{
		selectedCarStat = Unlocks.GetCarStats(page);
	}

	/// <summary>
	/// An upgrade bought: the car shows its new state.
	/// </summary>
	public void RefreshCarUpgrades(CarStats car)
	{
		PaintCar(car);
	}

	/// <summary>
	/// A part at its maximum changes the car's look: a maxed top speed gets the upgraded wheels.
	/// </summary>
	public void FullyUpgradedPart(CarStats car, string part)
	{
		Transform t = GetCarInstantiatedTrans(car.ID);
		if (part == "S" && t != null)
		{
			foreach (SwitchWheel wheels in t.GetComponentsInChildren<SwitchWheel>())
				wheels.UpgradeWheel();
		}
	}

	/// <summary>
	/// One level bought: the cars give a spin.
	/// </summary>
	public void UpgradedOnePart()
	{
		foreach (Transform t in turntables.Values)
		{
			if (t != null)
				t.GetComponent<Rotator>().AddForce(600);
		}
	}

	/// <summary>
	/// Before the race loads, every car but the selected one goes.
	/// </summary>
	public void UnloadOtherCars()
	{
		foreach (KeyValuePair<int, Transform> pair in turntables)
		{
			if (pair.Value != null && (selectedCarStat == null || pair.Key != selectedCarStat.ID))
				Destroy(pair.Value.gameObject);
		}
	}
}
