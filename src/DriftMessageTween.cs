using UnityEngine;

/// <summary>
/// Shows the car's drift and airtime messages on its label, popping in and clearing after two
/// seconds.
/// </summary>
public class DriftMessageTween : MonoBehaviour
{
	public float showTime = 2f;
	private UILabel label;
	private float hideAt;

	void Awake()
	{
		label = GetComponent<UILabel>();
	}

	public void SetText(string text)
	{
		label.text = text;
		hideAt = Time.time + showTime;
		transform.localScale = Vector3.one * 0.5f;
		TweenScale.Begin(gameObject, 0.3f, Vector3.one).method = UITweener.Method.EaseOut;
	}

	void Update()
	{
		if (label.text != string.Empty && Time.time > hideAt)
			label.text = string.Empty;
	}
}
