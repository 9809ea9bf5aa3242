/*
 * Controls race effects in a scene that runs at 1.16 times normal speed. Slow motion sets the time
 * scale to 0.4 and all audio pitch to 0.8 except the music. StopSlowMotion returns both to the
 * faster rate and normal pitch. Skid marks and their sound switch together, and the intro clip
 * hands over to the looping music.
 */
using UnityEngine;


public class AnimationsstuffSHORT : MonoBehaviour
{
	
	public Transform[] skidmarks;
	public AudioSource skidding;
	public AudioSource music;
	
	public AudioClip intro;
	public AudioClip end;
	public AudioClip flash;
	
	
	void Start () {
		Time.timeScale = 1.16f; 
		
		// Selects entry 4 of the project's quality level list.
		QualitySettings.SetQualityLevel(4);
	}
	
	void Update () {
		
	}
	
	
	public void StartSlowMotion () {
		Time.timeScale = 0.4f;	
		
		SetPitch(0.8f);
		
		
	}
	
	void SetPitch(float pitch)
	{
		Debug.Log(9);
		foreach(AudioSource source in Resources.FindObjectsOfTypeAll(typeof(AudioSource)))
		{
			source.pitch = pitch;
			
		}
		
		// The music keeps normal pitch while the effects slow down.
		music.pitch = 1;
	}
	
	public void StopSlowMotion () {
		
		SetPitch(1f);
		// Returns to 1.16, the rate set in Start, not to 1.
		Time.timeScale = 1.16f;
		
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
		
		// PlayLoop is invoked by name after the intro's length.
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
