/*
 * Switches scenes through a temporary helper object: a PrepareLoadLevel overload records the
 * target in static fields and spawns a GameObject carrying KillScene, whose Start coroutine then
 * loads that target. On mobile, or when leaving scene index 0, the load is synchronous. Otherwise
 * it is asynchronous: scene activation is held back for at least two seconds, and the static
 * loadingProgress is refreshed each frame for other code to read.
 */
using UnityEngine;

public class KillScene : MonoBehaviour
{
	/// <summary>
	/// Reset to 0 when a load begins and updated only on the asynchronous path.
	/// </summary>
	public static float loadingProgress;

	float startTime;
	/// <summary>
	/// -1 means load by name; each PrepareLoadLevel overload clears the other field so Start picks
	/// exactly one target.
	/// </summary>
	static int loadLevel = -1;
	static string loadLevelName= string.Empty;
	
	public static void PrepareLoadLevel(int level)
	{
		loadLevel = level;
		loadLevelName = string.Empty;
		GameObject go = (GameObject)Instantiate(new GameObject(), Vector3.zero, Quaternion.identity);
		go.AddComponent<KillScene>();
	}

	public static void PrepareLoadLevel(string level)
	{
		loadLevel = -1;
		loadLevelName = level;
		GameObject go = (GameObject)Instantiate(new GameObject(), Vector3.zero, Quaternion.identity);
		go.AddComponent<KillScene>();
	}


	System.Collections.IEnumerator Start()
	{
		startTime = Time.time;
		loadingProgress = 0;

		if( WELBELIXUtils.IsMobile() || Application.loadedLevel == 0)
		{
			if( loadLevel != -1 )
				Application.LoadLevel( loadLevel );
			else
				Application.LoadLevel( loadLevelName );
		}
		else
		{
			AsyncOperation oper;
			if( loadLevel != -1 )
				oper = Application.LoadLevelAsync( loadLevel );
			else
				oper = Application.LoadLevelAsync( loadLevelName );

			// Holding activation makes Unity stop progress near 0.9 and keep isDone false, so the
			// loop below runs until the two-second mark releases it.
			oper.allowSceneActivation = false;

			while( !oper.isDone )
			{
				if (Time.time - startTime > 2.0f)
				{
					oper.allowSceneActivation = true;
				}
				loadingProgress = oper.progress;
				yield return 0;
			}
		}
	}

	/*
	 * method that tries to set all social sensitive objects to null or empty
	 */
	static void Serialize(Component comp)
	{
		// for every public field
		System.Type t = comp.GetType();
		System.Reflection.MemberInfo[] members = t.GetMembers(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
		foreach(System.Reflection.MemberInfo memberInfo in members)
		{
			System.Reflection.FieldInfo field = t.GetField(memberInfo.Name);
			object val = null;
			if(field != null)
			{
				// if value == null, cant set to new
				val = field.GetValue(comp);
				if(val == null)
					continue;
				
				// Types are compared exactly, so subclasses such as MeshRenderer do not match the
				// Renderer branch.
				if(val.GetType() == typeof(Texture2D))
					field.SetValue(comp, new Texture2D(0,0));
				else if(val.GetType() == typeof(Texture2D[]))
					field.SetValue(comp, new Texture2D[0]);
				else if(val.GetType() == typeof(AudioClip[]))
					field.SetValue(comp, new AudioClip[0]);
				else if(val.GetType() == typeof(AudioClip))
					field.SetValue(comp, new AudioClip());
				else if(val.GetType() == typeof(RenderTexture))
					field.SetValue(comp, new RenderTexture(0,0,0));
				else if(val.GetType() == typeof(Transform))
					field.SetValue(comp, null);
				else if(val.GetType() == typeof(GUISkin))
					field.SetValue(comp, new GUISkin());
				else if(val.GetType() == typeof(Renderer))
					field.SetValue(comp, new Renderer());
				else if(val.GetType() == typeof(Mesh))
					field.SetValue(comp, new Mesh());
			}
		}
	}
}
