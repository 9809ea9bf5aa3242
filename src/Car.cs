using UnityEngine;

/// <summary>
/// Drives the player's car from CarInput with the selected car's top speed, acceleration and
/// handling; shows the speed, pays drift and airtime points, and gives the super start.
/// </summary>
public class Car : MonoBehaviour
{
	public static Car SP;
	public bool superStart;
	/// <summary>
	/// Forward speed in m/s.
	/// </summary>
	public float speed;
	public float superStartTime = 2f;
	public float driftMinSpeed = 12f, driftMinSteer = 0.6f;
	/// <summary>
	/// The share of its sideways speed the tyres take from the car each second.
	/// </summary>
	public float grip = 4f;
	/// <summary>
	/// The share of the speed a wall stops that its friction takes from the car's slide along it.
	/// </summary>
	public float wallFriction = 0.6f;

	private CarInput input;
	private bool throttleDuringCountdown, perfectStart;
	private float superStartEnd, driftTime, airTime;
	private Vector3 lastVelocity;

	void Awake()
	{
		SP = this;
		input = GetComponent<CarInput>();
	}

	public float TopSpeed()
	{
		float top = 30 + 3 * MainMenuCarSpawner.selectedCarStat.minTopspeed;
		return Boosting() ? top * 1.3f : top;
	}

	/// <summary>
	/// Nitro and the super start double the acceleration while they last.
	/// </summary>
	public float Acceleration()
	{
		float accel = 6 + MainMenuCarSpawner.selectedCarStat.minAccel;
		return Boosting() ? accel * 2 : accel;
	}

	bool Boosting()
	{
		return input.GetSpeedBoost() || superStart;
	}

	public float TurnRate()
	{
		return 70 + 8 * MainMenuCarSpawner.selectedCarStat.minHandling;
	}

	void FixedUpdate()
	{
		float throttle = input.GetThrottle();
		// What the car lost since the last step, a wall stopped: its friction takes a share of that
		// from the slide along it, so a car its own throttle holds against a wall comes to rest.
		Vector3 velocity = rigidbody.velocity, lost = lastVelocity - velocity;
		lost.y = 0;
		velocity = velocity.normalized * Mathf.MoveTowards(velocity.magnitude, 0, wallFriction * lost.magnitude);
		// What outside forces, such as an edge's push, left the car across its nose fades with the grip.
		float along = Vector3.Dot(velocity, transform.forward);
		Vector3 side = velocity - transform.forward * along;
		side *= Mathf.Clamp01(1 - grip * Time.deltaTime);
		if (PlayerCar.SP.isNotControllable)
		{
			// A perfect start: throttle first pressed in the half second before "1" shows.
			if (throttle > 0 && !throttleDuringCountdown && CountdownHUD.SP.running)
			{
				throttleDuringCountdown = true;
				float t = CountdownHUD.SP.Elapsed();
				perfectStart = t >= 1.5f && t < 2f;
			}
			speed = Mathf.MoveTowards(speed, 0, 20 * Time.deltaTime);
		}
		else
		{
			// What the track left of last step's speed: a wall stops the car.
			speed = Mathf.Min(speed, along);
			if (superStart && Time.time > superStartEnd)
				superStart = false;
			if (superStart) throttle = 1;
			// Above the top speed (the boost ended) the car slows by 10 m/s a second.
			float cap = Mathf.Max(TopSpeed(), speed - 10 * Time.deltaTime);
			if (throttle != 0)
				speed += throttle * Acceleration() * Time.deltaTime;
			else
				speed = Mathf.MoveTowards(speed, 0, 3 * Time.deltaTime);
			speed = Mathf.Clamp(speed, -10, cap);
			float steer = input.GetSteering();
			transform.Rotate(0, steer * TurnRate() * Time.deltaTime * Mathf.Clamp(speed / 10, -1, 1), 0);
			CheckDrift(steer);
		}
		CheckAir();
		Vector3 v = transform.forward * speed + side;
		rigidbody.velocity = lastVelocity = new Vector3(v.x, rigidbody.velocity.y, v.z);
	}

	void Update()
	{
		NGUIhooks.SP.SetSpeed((int)Mathf.Abs(speed * 3.6f) + " KM/H");
	}

	/// <summary>
	/// Called by PlayerCar when the race starts.
	/// </summary>
	public void RaceStarted()
	{
		if (perfectStart)
		{
			superStart = true;
			superStartEnd = Time.time + superStartTime;
			ShowMessage("SUPER START!");
		}
	}

	// Steering hard at speed drifts; the drift pays when it ends.
	void CheckDrift(float steer)
	{
		if (Mathf.Abs(steer) >= driftMinSteer && speed >= driftMinSpeed)
		{
			driftTime += Time.deltaTime;
			return;
		}
		int points = (int)(driftTime * 50);
		driftTime = 0;
		if (points < 10) return;
		GameGUI.SP.AddCreditsBonus(points);
		ShowMessage("DRIFT +" + points);
		Achievements.SP.CheckDrift(points);
	}

	// Time off the ground pays when the car lands.
	void CheckAir()
	{
		if (!Physics.Raycast(transform.position, Vector3.down, 1.5f))
		{
			airTime += Time.deltaTime;
			return;
		}
		int points = (int)(airTime * 100);
		airTime = 0;
		if (points < 30 || PlayerCar.SP.isNotControllable) return;
		GameGUI.SP.AddCreditsBonus(points);
		ShowMessage("AIRTIME +" + points);
		Achievements.SP.CheckAirTime(points);
	}

	void ShowMessage(string text)
	{
		NGUIhooks.SP.driftMessageText.GetComponent<DriftMessageTween>().SetText(text);
	}

	/// <summary>
	/// A track edge costs half the speed.
	/// </summary>
	public void HitTrackEdge()
	{
		speed *= 0.5f;
	}

	/// <summary>
	/// After the finish the player no longer drives the car.
	/// </summary>
	public void DidFinish()
	{
		PlayerCar.SP.isNotControllable = true;
		superStart = false;
	}
}
