using UnityEngine;

/// <summary>
/// The turntable of a menu car: a drag spins it, and the spin slows down by itself.
/// </summary>
public class Rotator : MonoBehaviour
{
	public float spin;
	public float damping = 3;

	public void AddForce(float force)
	{
		spin += force;
	}

	void Update()
	{
		transform.Rotate(0, -spin * Time.deltaTime, 0);
		spin = Mathf.Lerp(spin, 0, damping * Time.deltaTime);
	}
}
