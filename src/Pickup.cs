/*
 * Runs a collectible that is picked up by driving a PlayerCar into its trigger. Start waits for
 * settings to load and removes a special pickup whose track already has its special recorded. Each
 * frame, Update spins the graphic of non-special pickups while they are visible. On first contact,
 * the pickup applies credits, nitro or the special record, shows a message through the shared
 * PickupMessageTween, plays its sound at a pitch taken from pickupCounter, and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class Pickup : MonoBehaviour
{
	
	public PickupType pickupType;
	public AudioClip sound;
	
	private Transform graphicTrans;
	private bool collected = false;
	
	private Renderer childRenderer;
	
	
	
	void Awake(){
		// On mobile, every child Animation is stopped and kept from autoplaying.
		if(WELBELIXUtils.IsMobile()){
			Animation[] anims = GetComponentsInChildren<Animation>();
			foreach(Animation anim in anims){
				anim.playAutomatically = false;
				anim.Stop();
			}
		}
		graphicTrans = transform.FindChild("Graphic");
		childRenderer = transform.GetComponentInChildren<Renderer>();
	}
	
	IEnumerator Start()
	{
		// Polls once per frame, so the found-special check below runs only after settings report
		// loaded.
		while(!DaltavikAPI.SP.HasLoadedSettings()){
			yield return 0;
		}
		// already found this one
		if(pickupType == PickupType.Special && Unlocks.HasSpecialPickupForLevel(Unlocks.GetCurrentTrack())){
			Destroy(gameObject);
		}
	}
	void Update () {
		if(pickupType == PickupType.Special)
			return;
		
		if(childRenderer.isVisible){
			graphicTrans.RotateAroundLocal(Vector2.up, Time.deltaTime); // don't want this every frame if not visible!
		}
		
	}
	
	void OnTriggerEnter(Collider other){
		PlayerCar car = other.transform.root.GetComponent<PlayerCar>();
		
		if(car != null){
			if(collected)
				return;
			// Set before any reward, so a second contact that arrives before Destroy takes effect
			// at the end of the frame gives nothing.
			collected = true;

			if(pickupType == PickupType.Credits)
			{
			   	// The shown amount grows with the streak: with counter 0 the label reads "+20
			   	// Cash!" and SetText raises the counter to 1, so the next coin shows "+40 Cash!".
			   	// Each coin still adds only 20 credits.
			   	if(!NGUIhooks.SP.pickupMessageTween.label.text.Contains(" Cash!")) PickupMessageTween.pickupCounter = 0;
				NGUIhooks.SP.pickupMessageTween.SetText("+" + (PickupMessageTween.pickupCounter * 20 + 20) + " Cash!", 1);

				GameGUI.SP.AddCreditsBonus(20);
				GameGUI.SP.coinsCollected++;
			}else{
				if(pickupType == PickupType.Nitro)
				{
					if(!NGUIhooks.SP.pickupMessageTween.label.text.Contains("nitro")) PickupMessageTween.pickupCounter = 0;
				    NGUIhooks.SP.pickupMessageTween.SetText("Extra nitro!", 2);

					GameGUI.SP.boostLeft += 8f;
					// Example: with boostMax 150, 145 + 8 = 153 becomes 150; with boostMax 200, 98
					// + 8 = 106 becomes 100.
					if(GameGUI.SP.boostLeft > GameGUI.SP.boostMax){
						GameGUI.SP.boostLeft = GameGUI.SP.boostMax;
					}else if(GameGUI.SP.boostLeft > 100){
						GameGUI.SP.boostLeft = 100;
					}
 
					NGUIhooks.SP.SetNitroBar(GameGUI.SP.boostLeft * 0.01f);
		
					GameGUI.SP.nitroCollected ++;
				}else{
					Unlocks.GetSpecialPickupForLevel(Unlocks.GetCurrentTrack());
					NGUIhooks.SP.pickupMessageTween.SetText("Found special pick up " + Unlocks.GetTotalSpecials() + "/" + Unlocks.GetTotalAvailableTracks(), 0);

					MINEVELAnalyticsLayer.TrackEvent("game.collectspecial", "track", Unlocks.GetCurrentSceneIdentifier());
				}
			}
			// Runs after SetText has added its count, so a first coin plays at pitch 1.04 and a
			// first nitro at 1.08.
			GameGUI.SP.audio.pitch = 1.0f + (PickupMessageTween.pickupCounter / 25f);
			GameGUI.SP.audio.PlayOneShot(sound);
			Destroy(gameObject);
		}
	}
	
}
