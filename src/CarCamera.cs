using UnityEngine;

/// <summary>
/// The chase camera: follows behind the player's car while enabled. SwitchCamera(false) changes to
/// the second view, the camera riding on the car's hood; SwitchCamera(true) brings it back to its
/// place in the race prefab.
/// </summary>
public class CarCamera : MonoBehaviour
{
	public static CarCamera SP;
	public Vector3 chaseOffset = new Vector3(0, 2.52f, -4.595f);
	public Vector3 hoodOffset = new Vector3(0, 1.2f, 0.5f);
	public float follow = 8;
	private Transform home;

	void Awake()
	{
		SP = this;
		home = transform.parent;
	}

	void LateUpdate()
	{
		Transform car = PlayerCar.SP.transform;
		transform.position = Vector3.Lerp(transform.position, car.TransformPoint(chaseOffset), follow * Time.deltaTime);
		transform.eulerAngles = new Vector3(7.55f, car.eulerAngles.y, 0);
	}

	public void SwitchCamera(bool chase)
	{
		enabled = chase;
		if (chase)
		{
			transform.parent = home;
			return;
		}
		transform.parent = PlayerCar.SP.transform;
		transform.localPosition = hoodOffset;
		transform.localRotation = Quaternion.identity;
	}
}
