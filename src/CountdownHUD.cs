using System.Collections;
using UnityEngine;

/// <summary>
/// Shows 3, 2, 1, GO over the three seconds before the race starts.
/// </summary>
public class CountdownHUD : MonoBehaviour
{
	public static CountdownHUD SP;
	public bool running;
	private float startTime;

	void Awake()
	{
		SP = this;
	}

	/// <summary>
	/// Seconds since the countdown began.
	/// </summary>
	public float Elapsed()
	{
		return Time.time - startTime;
	}

	public void CountdownAnimation()
	{
		StartCoroutine(Countdown());
	}

	IEnumerator Countdown()
	{
		running = true;
		startTime = Time.time;
		string[] steps = { "3", "2", "1" };
		foreach (string step in steps)
		{
			NGUIhooks.SP.SetCenterText(step);
			yield return new WaitForSeconds(1);
		}
		NGUIhooks.SP.SetCenterText("GO");
		running = false;
	}
}
