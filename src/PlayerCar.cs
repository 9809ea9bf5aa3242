using UnityEngine;

/// <summary>
/// The player's car in the race: control from the start to the finish, the nitro tank, the
/// checkpoints in order (with the ghost's time difference), the finish, wrong way and respawn.
/// </summary>
public class PlayerCar : MonoBehaviour
{
	public static PlayerCar SP;
	public bool isNotControllable = true;
	public int nextCheckpoint;

	private Transform[] checkpoints = new Transform[0];
	private Vector3 respawnPosition;
	private Quaternion respawnRotation;
	private bool wrongWay;
	private float startTime;

	void Awake()
	{
		SP = this;
		respawnPosition = transform.position;
		respawnRotation = transform.rotation;
		GameObject holder = GameObject.Find("Checkpoints");
		if (holder != null)
		{
			checkpoints = new Transform[holder.transform.childCount];
			for (int i = 0; i < checkpoints.Length; i++)
				checkpoints[i] = holder.transform.GetChild(i);
		}
	}

	/// <summary>
	/// The countdown ended: the player drives, with a tank filled from the car's nitro level.
	/// </summary>
	public void RaceStarted()
	{
		isNotControllable = false;
		startTime = Time.time;
		int level = Mathf.Clamp(MainMenuCarSpawner.selectedCarStat.minNitro + 1, 1, 9);
		GameGUI.SP.boostMax = 20 + 10 * (level - 1);
		GameGUI.SP.boostLeft = GameGUI.SP.boostMax;
		NGUIhooks.SP.SetMaxNitro(level);
		Car.SP.RaceStarted();
	}

	void OnTriggerEnter(Collider other)
	{
		if (isNotControllable) return;
		if (nextCheckpoint < checkpoints.Length && other.transform == checkpoints[nextCheckpoint])
		{
			float raceTime = Time.time - startTime;
			float ghostTime = RecordCar.SP.CheckpointPassed(nextCheckpoint, raceTime);
			nextCheckpoint++;
			respawnPosition = other.transform.position;
			respawnRotation = other.transform.rotation;
			GameGUI.SP.PassedCheckpoint(ghostTime < 0 || raceTime <= ghostTime, ghostTime < 0 ? 0 : ghostTime - raceTime);
		}
		else if (other.name == "Finish" && nextCheckpoint >= checkpoints.Length)
		{
			RecordCar.SP.Finished(Time.time - startTime);
			GameGUI.SP.Finished();
		}
	}

	void Update()
	{
		if (isNotControllable || nextCheckpoint >= checkpoints.Length) return;
		Vector3 toNext = checkpoints[nextCheckpoint].position - transform.position;
		bool away = Car.SP.speed > 3 && Vector3.Dot(transform.forward, toNext.normalized) < -0.3f;
		if (away != wrongWay)
		{
			wrongWay = away;
			NGUIhooks.SP.SetWrongWay(away);
		}
	}

	/// <summary>
	/// Back to the last passed checkpoint (or the start), standing still.
	/// </summary>
	public void RespawnCar()
	{
		transform.position = respawnPosition + Vector3.up * 0.5f;
		transform.rotation = respawnRotation;
		rigidbody.velocity = Vector3.zero;
		Car.SP.speed = 0;
		CarInput.SP.DidResetCar();
	}

	/// <summary>
	/// Replays the recorded run: the car follows the recording instead of the player.
	/// </summary>
	public void PlayRecord()
	{
		isNotControllable = true;
		rigidbody.isKinematic = true;
		RecordCar.SP.Replay(transform);
	}
}
