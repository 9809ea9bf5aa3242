using System.Collections;
using UnityEngine;

/// <summary>
/// The car's sounds (on the car root): paused with the game, and the crash sound, which plays at
/// most once a half second.
/// </summary>
public class SoundController : MonoBehaviour
{
	public static SoundController SP;
	public AudioClip crashSound;
	private bool crashing;

	void Awake()
	{
		SP = this;
	}

	public void SetPause(bool pause)
	{
		foreach (AudioSource source in GetComponentsInChildren<AudioSource>())
		{
			if (pause) source.Pause();
			else if (source.clip != null) source.Play();
		}
	}

	public IEnumerator Crash(float volume)
	{
		if (crashing) yield break;
		crashing = true;
		audio.PlayOneShot(crashSound, volume);
		yield return new WaitForSeconds(0.5f);
		crashing = false;
	}
}
