// The scenes and prefabs the game's code expects, made in code and registered
// with the engine stand-in as the engine's build settings would: 0 the preloader, 1 the main menu,
// then one scene per distinct track scene name in the game's settings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using LitJson;
using UnityEngine;

public static class Scenes
{
	// A child at a slash-separated path (made where missing) carrying the given components.
	public static GameObject Make(Transform root, string path, params Type[] components)
	{
		Transform t = root;
		GameObject go = null;
		foreach (string part in path.Split('/'))
		{
			Transform next = t == null ? null : t.Find(part);
			if (next == null)
			{
				go = new GameObject(part);
				go.transform.SetParent(t, false);
				next = go.transform;
			}
			t = next;
		}
		go = t.gameObject;
		foreach (Type c in components) if (go.GetComponent(c) == null) go.AddComponent(c);
		return go;
	}

	// Public asset fields left empty get blank placeholders named after the field; arrays get
	// `size` entries. Component fields named in `children` (all, for "*") get a child of that
	// name and type.
	public static void Fill(Component c, int size = 1, params string[] children)
	{
		bool all = children.Contains("*");
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type t = f.FieldType;
			object v = f.GetValue(c);
			if (typeof(Texture).IsAssignableFrom(t) || t == typeof(AudioClip) || t == typeof(GUISkin) || t == typeof(Material))
			{ if (v == null) f.SetValue(c, Placeholder.Make(t, f.Name)); }
			else if (t == typeof(GUIStyle)) { if (v == null) f.SetValue(c, new GUIStyle { name = f.Name }); }
			else if (t.IsArray && (typeof(Texture).IsAssignableFrom(t.GetElementType()) || t.GetElementType() == typeof(AudioClip)))
			{
				Array a = v as Array;
				if (a == null || a.Length == 0) a = Array.CreateInstance(t.GetElementType(), size);
				for (int i = 0; i < a.Length; i++) if (a.GetValue(i) == null) a.SetValue(Placeholder.Make(t.GetElementType(), f.Name + i), i);
				f.SetValue(c, a);
			}
			else if ((all || children.Contains(f.Name)) && (typeof(Component).IsAssignableFrom(t) || t == typeof(GameObject)) && (v == null || !(UnityEngine.Object)v))
				f.SetValue(c, t == typeof(GameObject) ? Make(c.transform, f.Name) : t == typeof(Transform) ? (object)Make(c.transform, f.Name).transform : Make(c.transform, f.Name, t).GetComponent(t));
		}
	}

	static T Add<T>(GameObject go) where T : Component { return go.GetComponent<T>() ?? go.AddComponent<T>(); }

	public static JsonData settings;

	public static void Register()
	{
		settings = JsonMapper.ToObject(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "AppSettings.json")));
		Engine.RegisterPrefab("Persistents", Persistents);
		foreach (JsonData car in settings["cars"]) Engine.RegisterPrefab((string)car["prefabName"], CarPrefab);
		Engine.RegisterScene("Preloader", Preloader);
		Engine.RegisterScene("MainMenu", MainMenuScene);
		foreach (string scene in settings["tracks"].Cast<JsonData>().Select(t => (string)t["sceneName"]).Distinct())
			Engine.RegisterScene(scene, Track.Build);
	}

	public static GameObject MainCamera(string name)
	{
		GameObject cam = new GameObject(name, typeof(Camera), typeof(AudioListenerStandIn));
		cam.tag = "MainCamera";
		return cam;
	}

	static void Preloader()
	{
		MainCamera("Main Camera");
		GameObject go = new GameObject("Preloader");
		Preloader p = go.AddComponent<Preloader>();
		p.logo1 = Make(go.transform, "logo1", typeof(GUITexture)).GetComponent<GUITexture>();
		p.logo2 = Make(go.transform, "logo2", typeof(GUITexture)).GetComponent<GUITexture>();
		p.black = Make(go.transform, "black", typeof(GUITexture)).GetComponent<GUITexture>();
		p.black.color = new Color(1, 1, 1, 0);
		Fill(p);
		foreach (GUITexture g in go.GetComponentsInChildren<GUITexture>()) g.texture = Placeholder.Make(typeof(Texture2D), g.name) as Texture;
		go.AddComponent<SpawnPersistents>();
		// The web build's host check, in the first scene every build loads.
		go.AddComponent<AntiHotlink>();
	}

	static void Persistents(GameObject root)
	{
		foreach (Type t in new[] { typeof(DaltavikAPI), typeof(MINEVELGameAPI), typeof(MINEVELChartboost), typeof(MINEVELAnalyticsLayer), typeof(M2HIAP), typeof(M2HIAP_OUYA), typeof(MINEVELSocialPlugins) })
			Fill(root.AddComponent(t));
		// Off OUYA builds OuyaInput destroys this child, never the root.
		GameObject ouya = Make(root.transform, "Ouya", typeof(OuyaGameObject), typeof(OuyaInput));
	}

	static void MainMenuScene()
	{
		new GameObject("SpawnPersistents", typeof(SpawnPersistents));
		GameObject music = new GameObject("Music", typeof(AudioSource), typeof(MainMusic));
		Fill(music.GetComponent<MainMusic>());
		GameObject cam = MainCamera("Main Camera");
		cam.transform.position = new Vector3(0, 2, -8);
		cam.transform.eulerAngles = new Vector3(10, 0, 0);
		int tracks = settings["tracks"].Count, cars = settings["cars"].Count;
		GameObject go = new GameObject("MainMenu", typeof(AudioSource));
		MainMenu m = go.AddComponent<MainMenu>();
		m.carCamera = cam.GetComponent<Camera>();
		m.iconLevelSelect = new Texture2D[tracks]; m.levelScreenshot = new Texture2D[tracks]; m.trackSelect_HighwayNames = new Texture2D[tracks];
		m.carSelect_CarNames = new Texture2D[cars]; m.medals = new Texture2D[4]; m.buyCredits_ribbon = new Texture2D[6];
		Fill(m);
		// The camera orbits the car: the root pitches, the target sits 8 m behind it.
		m.camCalculate_RotateRoot = Make(go.transform, "camCalculate_RotateRoot").transform;
		m.camCalculate_RotateRoot.position = new Vector3(0, 0.5f, 0);
		m.camCalculate_Target = Make(m.camCalculate_RotateRoot, "camCalculate_Target").transform;
		m.camCalculate_Target.localPosition = new Vector3(0, 0, -8);
		foreach (string plane in new[] { "bgImagePlane", "bgImagePlane2", "bgDotted" })
			typeof(MainMenu).GetField(plane).SetValue(m, Make(go.transform, plane, typeof(MeshRenderer)).transform);
		foreach (string plane in new[] { "blackPixPlane", "blackPixPlane2", "carSelectCircle" })
			typeof(MainMenu).GetField(plane).SetValue(m, Make(go.transform, plane, typeof(MeshRenderer)).GetComponent<Renderer>());
		foreach (Type t in new[] { typeof(MainMenuKeyNavigation), typeof(GUITouchScroll), typeof(InputBridge), typeof(Leaderboards), typeof(Achievements), typeof(MainMenuCarSpawner) })
			Fill(go.AddComponent(t));
	}

	// Placeholder art: a body (the colour), a box collider for the menu's raycast, wheels, a plate.
	static void CarPrefab(GameObject car)
	{
		Add<BoxCollider>(car).size = new Vector3(2, 1.4f, 4);
		Make(car.transform, "Body", typeof(MeshRenderer));
		SwitchWheel wheels = Add<SwitchWheel>(car);
		Fill(wheels);
		foreach (string w in new[] { "WheelFL", "WheelFR", "WheelRL", "WheelRR" }) Make(car.transform, w, typeof(MeshRenderer));
		Make(car.transform, "NumberPlate", typeof(TextMesh));
	}
}

// Stands for the camera's audio listener, which only marks where sound is heard.
public class AudioListenerStandIn : Component { }
