/*
 * Spawns the persistent object set once per run: the static flag survives scene loads, so later
 * copies of this component only remove themselves.
 */
using UnityEngine;

public class SpawnPersistents : MonoBehaviour 
{
    static bool spawned = false;
	public Transform optionalTrans;
	void Awake ()
	{
		if(spawned)
		{
			Destroy(this);
			return;
		}
		spawned = true;
		
		GameObject res;
		
		if (optionalTrans != null)
			res = optionalTrans.gameObject;
		else
			res = (GameObject)Resources.Load("Persistents", typeof(GameObject));
		GameObject go = (GameObject)GameObject.Instantiate(res);
		DontDestroyOnLoad(go);
		Destroy(this);
	}

}
