/*
 * Frees unused assets and forces garbage collection over a three-second pause, then loads
 * loadLevel if it is positive, otherwise the next scene index.
 */
using UnityEngine;

public class LoadNextSceneDelayed : MonoBehaviour 
{
	public int loadLevel=-1;
	
	System.Collections.IEnumerator Start() 
	{
		Resources.UnloadUnusedAssets();
		yield return new WaitForSeconds(1);
		System.GC.Collect();
		yield return new WaitForSeconds(2);
		
		if( loadLevel > 0 )
			Application.LoadLevel(loadLevel);
		else
			Application.LoadLevel(Application.loadedLevel+1);
		Destroy(gameObject);
	}
}
