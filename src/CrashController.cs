/*
 * Reacts to the car body's collisions, ignoring the first 3 seconds and anything after finishing.
 * Terrain contact respawns the car unless disabled and wheel contacts are skipped. Other hits play
 * a crash sound scaled by impact, push the car back off track-edge walls and count each toilet
 * once.
 */
using UnityEngine;
using System.Collections.Generic;

public class CrashController : MonoBehaviour {
	
	public SoundController sound;
	public static CrashController SP;
	public Transform particles;
	public bool disableTerrainReset;
	
	public List<Collider> toiletsHit = new List<Collider>();
	
	int edgeLayer;
	
	void Awake()
	{
		SP = this;
		sound = transform.root.GetComponent<SoundController>();
		edgeLayer = LayerMask.NameToLayer("Edge");
	}
	
	void OnCollisionEnter(Collision collInfo)
	{
		if(Time.time < 3 || GameGUI.SP.HaveFinished()) return;
		if(enabled && collInfo.contacts.Length > 0)
		{
			if (!disableTerrainReset && collInfo.collider.name == "Terrain")
			{
				PlayerCar.SP.RespawnCar();
			}
			else if(collInfo.contacts[0].thisCollider.name.Contains("disc"))
			{
				// ignore wheel collisions
			}
			else
			{
				// Volume grows with impact speed and how head-on the hit is, then maps into
				// 0.5..1; a head-on hit at relative speed 10 gives 0.8, then 0.9.
				float volume = Mathf.Clamp01(collInfo.relativeVelocity.magnitude * 0.08f);
				volume *= Mathf.Clamp01(0.3f + Mathf.Abs(Vector3.Dot(collInfo.relativeVelocity.normalized, collInfo.contacts[0].normal)));
				volume = volume*0.5f+0.5f;
				StartCoroutine(sound.Crash(volume));
				bool didHit = false;
				for(int i=0; i<collInfo.contacts.Length; i++)
				{
					ContactPoint contact = collInfo.contacts[i];
					if(contact.otherCollider.gameObject.layer == edgeLayer)
					{
						if(rigidbody.velocity.magnitude > 2)
						{
							// Only near-vertical edge surfaces, whose normal has a y within about
							// 0.1 of zero, bounce the car, with an impulse of its speed times 50
							// along the normal.
							if(contact.normal.y <= 0.1f && contact.normal.y > -0.1f)
							{
								float power = transform.root.rigidbody.velocity.magnitude*50;
								transform.root.rigidbody.AddForce(contact.normal * power, ForceMode.Impulse);
								
								didHit = true;
								
								Quaternion newParticleRotation = Quaternion.FromToRotation(Vector3.up, contact.normal);
								Instantiate(particles, contact.point, newParticleRotation);
							}
						}
					}
				}
				
				if(didHit)
				{
					Car.SP.HitTrackEdge();
				}
				
				
				// The list keeps each toilet collider from being counted more than once.
				if(collInfo.collider.name == "ToiletMesh" && !toiletsHit.Contains(collInfo.collider))
				{
					NGUIhooks.SP.pickupMessageTween.SetText(string.Empty + (PickupMessageTween.pickupCounter+1) + " Toilet" + (PickupMessageTween.pickupCounter>0 ? "s" : string.Empty) + " down!", 1);
					toiletsHit.Add(collInfo.collider);
				}
			}
		}
	}
}
