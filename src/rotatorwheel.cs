/*
 * Spins and steers a wheel from how far its car root moved since the last frame, measured in the
 * car's local space.
 */
using UnityEngine;

public class Rotatorwheel : MonoBehaviour {
	public int speedw = 30;
	public bool frontwheel;
	Transform carRoot;
	Vector3 lastPos = Vector3.zero;

	
	void Awake () {
		// The wheel must sit three levels below the car root.
		carRoot= this.transform.parent.parent.parent;
		lastPos = carRoot.position;
	}
	
	void Update () {
		
		Vector3 relative = carRoot.InverseTransformPoint( lastPos );
		// relative.z is last frame's position along the car's forward axis. For example, 0.1 units
		// times speedw 30 gives 3 degrees of spin.
		float spinAngle = relative.z * speedw;
		
		transform.Rotate(new Vector3(0, 0, spinAngle));
		
		if (frontwheel) {
			// Sideways offset becomes steering. For example, 0.02 units gives 1 degree.
			float steerAngle = relative.x * 50;
			transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, steerAngle, transform.localEulerAngles.z);
		}
		// Stored each frame so the next offset covers one frame only.
		lastPos = carRoot.position;
		
	}
}
