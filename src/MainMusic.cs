/*
 * Picks a random song from songs for this object's AudioSource, playing it only when music is
 * enabled.
 */
using UnityEngine;

public class MainMusic : MonoBehaviour
{
    public AudioClip[] songs;
	// Use this for initialization
	void Awake ()
    {
        AudioSource asource = GetComponent<AudioSource>();

        asource.clip = songs[Random.Range(0, songs.Length)];
        
        if (GameSettings.musicSetting)
            asource.Play();
	}
}
