/*
 * Animates the pickup pop-up label and keeps the static pickupCounter that Pickup reads for
 * message amounts and sound pitch. Each SetText adds to the counter, restarts the timer and, if
 * idle, starts the intro scale and colour tweens. Once 0.5 s pass without a new SetText, Update
 * turns the intro tweens off. After 1.5 s, Stop(true) zeroes the counter and plays the end tweens.
 */
using UnityEngine;

public class PickupMessageTween : MonoBehaviour {
	
	public static int pickupCounter = 0;
	
	private float lastTime;
	private float currentTime;
	public UILabel label;
	
	private bool counting;
	private TweenScale beginScale, endScale;
	private TweenColor beginColor, flashColor;
	// Use this for initialization
	void Start () {
		label = GetComponent<UILabel>();
		label.text = string.Empty;
		
		// Needs at least two TweenScale and three TweenColor components on this object, picked by
		// their order.
		beginScale = (GetComponents<TweenScale>())[0];
		beginColor = (GetComponents<TweenColor>())[0];
		
		endScale = (GetComponents<TweenScale>())[1];
		
		flashColor = (GetComponents<TweenColor>())[2];
	}
	
	// Update is called once per frame
	void Update () {
		if(!counting)
			return;
		
		currentTime = Time.time - lastTime;		
		if(currentTime < 0.5f){
		}else{
			Middle();	
			
		}
	}
	
	
	public void SetText(string text, int count)
	{
		pickupCounter += count;
		lastTime = Time.time;
		label.text = text;
		
		if(!counting)
			Begin();
	}
	
	public void Begin()
	{
		counting = true;
		beginScale.Reset();
		beginScale.enabled = true;
		
		beginColor.Reset();
		beginColor.enabled = true;
	}
	private void Middle()
	{
		
		
		if(beginScale.enabled){
			beginScale.enabled = false;
			beginColor.enabled = false;
			
		}
		if(currentTime > 1.5f && !flashColor.enabled){
			flashColor.enabled = true;
			Stop(true);
		}
	}
	
	public void Stop(bool flushToilets)
	{
		// Unless flushToilets is true, a label containing "Toilet" stays up; Middle always passes
		// true.
		if(!flushToilets && label.text.Contains("Toilet")){
			return;
		}
		if(!counting)
			return;
		
		pickupCounter = 0;
 
		flashColor.Reset();
		endScale.Reset();
		// The end tween starts from the current scale, so shrinking begins wherever the intro
		// tween left the label.
		endScale.from = transform.localScale;
		beginColor.Reset();
		
		flashColor.enabled = false;
		endScale.enabled = true;
		beginColor.enabled = true;
		
		label.color = Color.white;
		
		counting = false;
		
	}
}
