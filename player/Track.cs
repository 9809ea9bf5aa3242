// A track scene (shared/SCENES.md): the race prefab with its camera, HUD and NGUI objects, the
// player's car, and the track itself with its road, terrain, checkpoints, pick-ups and speed camera.
using System;
using UnityEngine;

public static class Track
{
	public static void Build()
	{
		new GameObject("SpawnPersistents", typeof(SpawnPersistents));
		new GameObject("Achievements", typeof(Achievements));
	}

	// The car collides with an object at a speed, as the physics would report it.
	public static void Hit(GameObject other, float speed)
	{
		GameObject car = GameObject.FindGameObjectWithTag("Player");
		Collision c = new Collision { collider = other.GetComponent<Collider>(), relativeVelocity = -car.transform.forward * speed };
		c.contacts = new[] { new ContactPoint { point = car.transform.position, normal = -car.transform.forward, thisCollider = car.GetComponent<Collider>(), otherCollider = c.collider } };
		car.SendMessage("OnCollisionEnter", c, SendMessageOptions.DontRequireReceiver);
	}

	// The track throws the car up, as a ramp does.
	public static void Jump(float speed)
	{
		Rigidbody body = GameObject.FindGameObjectWithTag("Player").GetComponent<Rigidbody>();
		body.transform.position += Vector3.up * 0.1f;
		body.velocity += Vector3.up * speed;
	}
}
