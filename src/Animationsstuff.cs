/*
 * Drives race effects. Slow motion cuts Time.timeScale and lowers the pitch of every AudioSource
 * except the music. Skid mark objects and their sound switch on and off together. The intro clip
 * hands over to a looping music source.
 */
using UnityEngine;


public class Animationsstuff : MonoBehaviour
{
	
	public Transform[] skidmarks;
	public AudioSource skidding;
	public AudioSource music;
	
	public AudioClip intro;
	public AudioClip end;
	public AudioClip flash;
	
	
	void Start () {
		
		
	}
	
	void Update () {
		
	}
	
	
	public void StartSlowMotion () {
			Time.timeScale = 0.2f;	

		SetPitch(0.6f);
	
	
	}
	
	void SetPitch(float pitch)
	{
		Debug.Log(8);
		// Resources.FindObjectsOfTypeAll also returns inactive sources, so sources that are
		// switched off later still keep the new pitch.
		foreach(AudioSource source in Resources.FindObjectsOfTypeAll(typeof(AudioSource)))
		{
			source.pitch = pitch;

		}

		// The music is reset after the loop so that only effects change pitch.
		music.pitch = 1;
	}
	
	/// <summary>
	/// The restored time scale comes from the caller, e.g. 1 for normal speed.
	/// </summary>
	public void StopSlowMotion (float amount) {
		
		SetPitch(1f);
		Time.timeScale = amount;

	}
	
	public void StartSkidding () {
		
		foreach (Transform skidmark in skidmarks) {
			skidmark.gameObject.SetActive(true);
		}
		
		skidding.Play();
	}
	
		public void FlashSound () {
			audio.PlayOneShot(flash);  
		
	}
	
	public void StopSkidding () {
		
		foreach (Transform skidmark in skidmarks) {
			skidmark.gameObject.SetActive(false);
		}
		
		skidding.Stop();
	}
	
	public void StartMusic () {
		audio.PlayOneShot(intro);  
	
		// PlayLoop starts once the intro has played out. It is called by name, so renaming it
		// breaks this call.
		Invoke("PlayLoop", intro.length);
		
	}
	
	
	void PlayLoop () {
		music.Play();
		
	}
	
	void PlayHimOff () {
		audio.volume =0.6f;
		audio.PlayOneShot(end);  
	}
}
