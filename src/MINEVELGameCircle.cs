/*
 * Holds one static loaded flag, false at start and shared everywhere.
 */
using UnityEngine;

public class MINEVELGameCircle : MonoBehaviour
{
	public static bool loaded = false;
}
