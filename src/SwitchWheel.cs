/*
 * Sets the main texture on every renderer beneath this object whose name contains "Wheel": the
 * first texture on Awake, and the second when UpgradeWheel is called.
 */
using UnityEngine;

public class SwitchWheel : MonoBehaviour
{
	public Texture wheel;
	public Texture wheel2;
	
	void Awake ()
	{
		SetWheelTexture (wheel);
	}

	
	public void UpgradeWheel ()
	{
		SetWheelTexture (wheel2);	
	}

	private void SetWheelTexture (Texture text)
	{

		Transform[] transforms = transform.GetComponentsInChildren<Transform> ();
		foreach (Transform child in transforms)
		{
			if (child.name.IndexOf ("Wheel") != -1)
			{
				Renderer wheel = child.GetComponent<Renderer>();
				if (wheel != null)
				{
					wheel.material.mainTexture = text;	
				}
			}
		}

	}


}
