using UnityEngine;

/// <summary>
/// The speed camera: the first time the player's car passes its trigger in a race, its speed in
/// km/h is caught (paid as cash at the finish) and checked for the speed camera achievement.
/// </summary>
public class Speedlight : MonoBehaviour
{
	public static float flashedSpeed = 0;

	void Awake()
	{
		flashedSpeed = 0;
	}

	void OnTriggerEnter(Collider other)
	{
		Rigidbody body = other.attachedRigidbody;
		if (flashedSpeed > 0 || body == null || body.GetComponent<PlayerCar>() == null) return;
		flashedSpeed = Mathf.Abs(Car.SP.speed) * 3.6f;
		Achievements.SP.AchieveGetSpeedcam(flashedSpeed);
	}
}
