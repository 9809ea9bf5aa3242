using UnityEngine;

[ExecuteInEditMode]
public class GUITouchScroll : MonoBehaviour {
    private const float inertiaDuration = 1.0f;
    public static GUITouchScroll SP;
	
    private float scrollVelocity = 0.0f;
    private float timeTouchPhaseEnded = 0.0f;
	
    public Vector2 scrollPosition = Vector2.zero;
    public float currentDiff;
    int myTouchCount
    {
        get
        {
			if (WELBELIXUtils.IsMobile())
			{
				return Input.touchCount;
			}
			else
			{
				// The mouse counts as one touch while held and on its release frame, so the
				// release is still handled below.
				return (Input.GetMouseButton(0) == true || Input.GetMouseButtonUp(0) == true)? 1:0;
			}
        }
    }
	
    // Use this for initialization
    void Awake()
    {
        SP = this;
    }
	
		bool mouseWasClicked = false;
		
	private Vector3 lastMousePs=Vector3.zero;

    // Update is called once per frame
    void Update()
    {
		currentDiff=0;

			// Both sticks scroll every frame, at up to 600 units per second each at full
			// deflection.
			currentDiff+=(Input.GetAxis("JoyStickRightVertical")+Input.GetAxis("JoyStickLeftVertical"))*600.0f*Time.deltaTime;
			scrollPosition.y+=currentDiff;
		
        if (myTouchCount != 1)
        {
			
            // scroll the rest of the distance traveled when the touch is released
            // this corresponds to some generic amount of time after the touch phase ended
            if (scrollVelocity != 0.0f)
            {
                // t goes from 0 to 1 as we move closer to desiredPosition - this is where we perform the inertia scroll
                float t = (Time.time - timeTouchPhaseEnded) / inertiaDuration;
                // lerp at the end of the duration
                float frameVelocity = Mathf.Lerp(scrollVelocity, 0, t);
                // lerp the position using the velocity in a framerate independent manner
				
				currentDiff = frameVelocity * Time.deltaTime;
				// Speed falls linearly to zero over inertiaDuration: from 800, half a second after
				// release this frame moves at 400 per second.
				scrollPosition.y += currentDiff;
					
                // once we have reached the end of the inertia duration set scroll velocity to 0
                if (t >= 1.0f)
                {
                    currentDiff= scrollVelocity = 0.0f;
                }
			
            }
            return;
        }
		
		if (WELBELIXUtils.IsMobile())
		{
		
        // only scroll if there is one touch
        Touch touch = Input.touches[0];
        // On release, a last-frame move of at least 10 pixels becomes the fling velocity,
        // truncated to whole units per second.
        if (touch.phase == TouchPhase.Began)
        {
            // set scrollVelocity to zero when a new touch happens
            currentDiff
			= scrollVelocity = 0.0f;
        }
        else if (touch.phase == TouchPhase.Moved)
        {
            // add the distance moved in this frame to scrollPosition
		  currentDiff = touch.deltaPosition.y;
scrollPosition.y += currentDiff;
        }
        else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
        {
            // calculate the velocity we need to apply 
            if (Mathf.Abs(touch.deltaPosition.y) >= 10)
            {
                // apply a velocity using the distance traveled on the screen in the last frame over the amount of time we used to calculate that distance
                scrollVelocity = (int)(touch.deltaPosition.y / touch.deltaTime);
            }
            // record the time the player touches the end of the screen
            timeTouchPhaseEnded = Time.time;
        }
		} else
		{
			
			
			
			
			bool click = false;
			bool release = false;
			
			if (mouseWasClicked == false && Input.GetMouseButton(0) == true )
			{
				click = true;
			}
			else if ( mouseWasClicked== true && Input.GetMouseButton(0) == false)
			{
				release =  true;
			}
			mouseWasClicked = Input.GetMouseButton(0);
			
			
			
			// Measured against the previous frame's position, before lastMousePs is updated at the
			// end.
			currentDiff = Input.mousePosition.y-lastMousePs.y;
			
			
			// On release the fling uses the same 10-pixel rule; e.g. 12 px in 0.02 s gives 600.
			if (release)
			{
			// calculate the velocity we need to apply 
            if (Mathf.Abs(currentDiff) >= 10)
            {
                // apply a velocity using the distance traveled on the screen in the last frame over the amount of time we used to calculate that distance
                scrollVelocity = (int)(currentDiff /Time.deltaTime);
            }
            // record the time the player touches the end of the screen
            timeTouchPhaseEnded = Time.time;
				
			}
			else if (click)
			{
				lastMousePs = Input.mousePosition;
				// A new press cancels any remaining inertia.
				currentDiff  = scrollVelocity = 0.0f;
			}
			else if (Input.GetMouseButton(0))
			{
				
				
			  scrollPosition.y +=currentDiff;
				
			}
// Recorded every frame, pressed or not, so the first drag frame measures only that frame's move.
lastMousePs = Input.mousePosition;

			
		}
    }
}
