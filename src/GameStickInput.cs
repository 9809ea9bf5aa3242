/*
 * Defines a component whose empty Awake gives it no behavior.
 */
using UnityEngine;

public class GameStickInput : MonoBehaviour {
	
	void Awake()
	{
	}
}
