/*
 * Thin static wrappers over PlayerPrefs. Each getter returns the given default when the key is
 * missing. Booleans are stored as the ints 1 and 0.
 */
using UnityEngine;

public class MINEVELPrefs : MonoBehaviour {
	
	private static void SetBoolean( string key, bool val )
	{
		PlayerPrefs.SetInt( key, val == true ? 1 : 0 );
	}
	/// <summary>
	/// Only a stored 1 reads true, so a stored 2 gives false. The default true is passed to
	/// PlayerPrefs as 1.
	/// </summary>
	public static bool GetBoolean( string key, bool val )
	{
		return PlayerPrefs.GetInt( key, val == true ? 1 : 0 ) == 1;
	}
	
	public static void SetString( string key, string val )
	{
		PlayerPrefs.SetString( key, val);
	}
	public static string GetString( string key, string val )
	{
		return PlayerPrefs.GetString( key, val);
	}
	
	public static void SetInt( string key, int val )
	{
		PlayerPrefs.SetInt( key, val );
	}
	public static int GetInt( string key, int val )
	{
		return PlayerPrefs.GetInt( key, val );
	}
	
	
	
	public static void SetFloat( string key, float val )
	{
		PlayerPrefs.SetFloat( key, val );
	}
	public static float GetFloat( string key, float val )
	{
		return PlayerPrefs.GetFloat( key, val );
	}
	
	public static void DeleteKey( string key )
	{
		PlayerPrefs.DeleteKey( key );
	}
	
	public static void FixPrefs()
	{}
	
}
