/*
 * Draws the last tutorial screen with immediate-mode GUI in a 1024x768 layout that is scaled to
 * the real screen. Awake removes the component when no tutorial is running. Continuing by button
 * click, Return or JoyStickA advances the tutorial, starts the race through the GameGUI on the
 * same object and removes this component.
 */
using UnityEngine;

public class TutorialGUI : MonoBehaviour {

	public GUISkin skin;
	public GUIStyle nullstyle;
	public Texture2D continueButton,bg,tutbg,img ;
	private GameGUI gameGUI;

	private bool continueButtonPressed;

	// Use this for initialization
	void Awake () {
		gameGUI = GetComponent<GameGUI>();
		if(!Tutorial.DoingTutorial()){
			Destroy(this);
		}
	}
	
	void OnGUI () {
		// Scales layout units to pixels: on a 2048x1536 screen both factors are 2, so every rect
		// below doubles.
		Matrix4x4 matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3((1.0f * Screen.width) / 1024.0f, (1.0f * Screen.height) / 768.0f, 1));
			GUI.matrix = matrix;
		useGUILayout = false;
		
		GUI.DrawTexture(new Rect(0,0,1024,768), bg);
		
		Rect tutBgRect = new Rect(320, 120, 190, 400);
		// The rect's xMax and yMax, 510 and 520, serve as width and height, so the panel spans x
		// 257 to 767, centred on 512.
		GUI.DrawTexture(new Rect(512 - tutBgRect.xMax/2, tutBgRect.y, tutBgRect.xMax, tutBgRect.yMax), tutbg);
		
		// Drawn twice one pixel apart in different colours to give a shadow, as are the texts
		// below.
		GUI.Label(new Rect(433,tutBgRect.y - 204, tutBgRect.xMax - 50, tutBgRect.yMax - 38), "Tutorial " + (int)Tutorial.state +"/6",  skin.FindStyle("PopupText"));
		GUI.color = new Color(0.23f,0.23f,0.23f);
		GUI.Label(new Rect(432,tutBgRect.y - 205, tutBgRect.xMax - 50, tutBgRect.yMax - 38), "Tutorial " + (int)Tutorial.state +"/6",  skin.FindStyle("PopupText"));
		GUI.color = Color.white;
		
		string s = "Last things before you start racing:";
		GUI.color = Color.black;
		GUI.Label (new Rect(346,186, 400, 30), s, skin.FindStyle("TuturialText"));
		GUI.color = Color.white;
		GUI.Label (new Rect(345,185, 400, 30), s, skin.FindStyle("TuturialText"));


		GUI.DrawTexture(new Rect(512-img.width/2, 208, img.width, img.height), img);
		
		s = "Good luck and have fun!";
		GUI.color = Color.black;
		GUI.Label (new Rect(403,515, 300, 30), s, skin.FindStyle("TuturialText"));
		GUI.color = Color.white;
		GUI.Label (new Rect(402,514, 300, 30), s, skin.FindStyle("TuturialText"));
		// A key press counts only in the frame that Update saw it, because Update overwrites the
		// flag every frame.
		if(GUI.Button(new Rect(512 - continueButton.width/2, 533, continueButton.width, continueButton.height), continueButton, nullstyle) || continueButtonPressed){
			Tutorial.NextTut();
			gameGUI.StartRace();
			// Clearing the flag stops NextTut and StartRace from running again on a later OnGUI call
			// in this frame; the component is removed only after the frame.
			continueButtonPressed = false;
			Destroy(this);
		}
		
		
	}
	
	void Update()
	{
		// Sampled in Update and read later in OnGUI, which Unity may call several times per frame.
		continueButtonPressed = Input.GetKeyDown(KeyCode.Return) || Input.GetButtonDown("JoyStickA");
	}
}
