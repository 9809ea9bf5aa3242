using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Records the player's run, keeps the best run of each track (in the prefs, by legacy highscore
/// ID) and replays it as the ghost car, with the ghost's time at each checkpoint.
/// </summary>
public class RecordCar : MonoBehaviour
{
	public static RecordCar SP;
	public float sampleTime = 0.1f;

	private List<Vector3> positions = new List<Vector3>();
	private List<float> headings = new List<float>();
	private List<float> checkpointTimes = new List<float>();
	private List<Vector3> ghostPositions = new List<Vector3>();
	private List<float> ghostHeadings = new List<float>();
	private List<float> ghostCheckpoints = new List<float>();
	private bool recording;

	void Awake()
	{
		SP = this;
	}

	string Key()
	{
		return "Ghost_" + Unlocks.GetCurrentTrack().legacyHighscoreID;
	}

	/// <summary>
	/// The race starts: recording begins, and a saved best run drives as the ghost.
	/// </summary>
	public void SetupGhostCar()
	{
		recording = true;
		InvokeRepeating("Sample", 0, sampleTime);
		string saved = MINEVELPrefs.GetString(Key(), string.Empty);
		if (saved == string.Empty) return;
		string[] parts = saved.Split('|');
		foreach (string t in parts[0].Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries))
			ghostCheckpoints.Add(float.Parse(t, CultureInfo.InvariantCulture));
		foreach (string s in parts[1].Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries))
		{
			string[] v = s.Split(',');
			ghostPositions.Add(new Vector3(float.Parse(v[0], CultureInfo.InvariantCulture), float.Parse(v[1], CultureInfo.InvariantCulture), float.Parse(v[2], CultureInfo.InvariantCulture)));
			ghostHeadings.Add(float.Parse(v[3], CultureInfo.InvariantCulture));
		}
		GameObject ghost = new GameObject("GhostCar");
		ghost.AddComponent<MeshRenderer>().material.color = new Color(1, 1, 1, 0.4f);
		GameGUI.SP.SetGhostCar(ghost.transform);
		StartCoroutine(Play(ghost.transform, ghostPositions, ghostHeadings));
	}

	void Sample()
	{
		if (!recording) return;
		positions.Add(transform.position);
		headings.Add(transform.eulerAngles.y);
	}

	/// <summary>
	/// The player passed checkpoint i at raceTime; returns the ghost's time there, or -1 without a ghost.
	/// </summary>
	public float CheckpointPassed(int i, float raceTime)
	{
		checkpointTimes.Add(raceTime);
		return i < ghostCheckpoints.Count ? ghostCheckpoints[i] : -1;
	}

	/// <summary>
	/// The run is over; it is kept as the ghost when it beats the best time.
	/// </summary>
	public void Finished(float raceTime)
	{
		recording = false;
		CancelInvoke("Sample");
		float best = Unlocks.GetBestTimeForLevel(Unlocks.GetCurrentTrack());
		if (best > 0 && best <= raceTime && MINEVELPrefs.GetString(Key(), string.Empty) != string.Empty) return;
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		foreach (float t in checkpointTimes) sb.Append(t.ToString("0.00", CultureInfo.InvariantCulture)).Append(';');
		sb.Append('|');
		for (int i = 0; i < positions.Count; i++)
			sb.Append(string.Format(CultureInfo.InvariantCulture, "{0:0.00},{1:0.00},{2:0.00},{3:0.0};", positions[i].x, positions[i].y, positions[i].z, headings[i]));
		MINEVELPrefs.SetString(Key(), sb.ToString());
	}

	/// <summary>
	/// Replays this run's recording on the given car.
	/// </summary>
	public void Replay(Transform target)
	{
		StartCoroutine(Play(target, new List<Vector3>(positions), new List<float>(headings)));
	}

	IEnumerator Play(Transform target, List<Vector3> path, List<float> heading)
	{
		float start = Time.time;
		while (target != null)
		{
			float f = (Time.time - start) / sampleTime;
			int i = (int)f;
			if (i + 1 >= path.Count) yield break;
			target.position = Vector3.Lerp(path[i], path[i + 1], f - i);
			target.eulerAngles = new Vector3(0, heading[i], 0);
			yield return 0;
		}
	}
}
