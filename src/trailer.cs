using UnityEngine;

public class trailer : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		// Freezes everything driven by scaled time until a key is pressed.
		Time.timeScale = 0; 
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.anyKey) {
			// Any held key resumes play; nothing sets the scale back to zero.
			Time.timeScale = 1;
		}
	}
}
