using UnityEngine;

/// <summary>
/// The chase camera: moves the camera rig (its parent) behind the player's car while enabled.
/// SwitchCamera(false) changes to the second view, the rig riding on the car's hood.
/// </summary>
public class CarCamera : MonoBehaviour
{
	public static CarCamera SP;
	public Vector3 chaseOffset = new Vector3(0, 2.52f, -4.595f);
	public Vector3 hoodOffset = new Vector3(0, 1.2f, 0.5f);
	public float follow = 8;

	void Awake()
	{
		SP = this;
	}

	void LateUpdate()
	{
		Transform car = PlayerCar.SP.transform;
		Transform rig = transform.parent;
		rig.position = Vector3.Lerp(rig.position, car.TransformPoint(chaseOffset), follow * Time.deltaTime);
		rig.eulerAngles = new Vector3(7.55f, car.eulerAngles.y, 0);
	}

	public void SwitchCamera(bool chase)
	{
		enabled = chase;
		Transform rig = transform.parent;
		Transform car = PlayerCar.SP.transform;
		if (chase)
		{
			rig.parent = null;
			return;
		}
		rig.parent = car;
		rig.localPosition = hoodOffset;
		rig.localRotation = Quaternion.identity;
	}
}
