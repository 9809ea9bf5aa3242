// Stand-in for the game engine's player loop (UnityEngine): the scene list the start registers,
// scene loading, the frame loop (a frame is 1/60 s), message calls by reflection, coroutines, Invoke,
// deferred Destroy and Instantiate's deep copy. The start (player/) and the tests drive it through
// this class, which the real engine does not have. Not the engine itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;
		public static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static List<MonoBehaviour> pendingWake;
		internal static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static int pendingLevel = -1;
		internal static AsyncOperation pendingAsync;
		static float fixedAccumulator;
		public static Action<string> output = Console.WriteLine;
		public static bool quit;

		internal class Invocation { public MonoBehaviour owner; public string method; public float at, rate; }

		// Forgets everything: scenes, prefabs, objects, time and input. Tests begin with it.
		public static void Reset()
		{
			objects.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); scenes.Clear(); prefabs.Clear();
			pendingWake = null; pendingLevel = -1; pendingAsync = null; fixedAccumulator = 0; quit = false;
			Time.Reset(); Input.Reset(); GUI.Reset(); Application.Reset(); Physics.Reset();
		}

		public static void RegisterScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

		// A prefab is built like a scene's object but stays outside every scene; Resources.Load finds it by name.
		public static void RegisterPrefab(string name, Action<GameObject> build)
		{
			List<GameObject> made = Building(() => build(new GameObject(name)));
			foreach (GameObject go in made) { objects.Remove(go); go.isPrefab = true; }
			prefabs[name] = made[0];
		}

		static List<GameObject> Building(Action build)
		{
			List<MonoBehaviour> outer = pendingWake;
			pendingWake = new List<MonoBehaviour>();
			int first = objects.Count;
			try { build(); }
			finally { pendingWake = outer; }
			return objects.Skip(first).ToList();
		}

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static void Added(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || c.gameObject.isPrefab) return;
			if (pendingWake != null) pendingWake.Add(mb);
			else Wake(mb);
		}

		static void Wake(MonoBehaviour mb)
		{
			if (!mb || mb.awoken || !mb.gameObject.activeInHierarchy) return;
			mb.awoken = true;
			Call(mb, "Awake", null, false);
			if (mb && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable", null, false);
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			foreach (MonoBehaviour mb in go.transform.GetComponentsInChildren<MonoBehaviour>(true))
			{
				if (nowActive) { if (!mb.awoken) Wake(mb); else if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable", null, false); }
				else if (mb.awoken && mb.enabled)
				{
					Call(mb, "OnDisable", null, false);
					coroutines.RemoveAll(c => c.owner == (object)mb);
				}
			}
		}

		internal static void EnabledChanged(MonoBehaviour mb, bool value)
		{
			if (!mb.awoken || !mb.gameObject.activeInHierarchy) return;
			Call(mb, value ? "OnEnable" : "OnDisable", null, false);
		}

		// Message calls, by reflection as the engine makes them: any access level, inherited too.
		static Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		internal static MethodInfo FindMethod(Type t, string name)
		{
			string key = t.FullName + ":" + name;
			MethodInfo m;
			if (methodCache.TryGetValue(key, out m)) return m;
			for (Type b = t; b != null && m == null; b = b.BaseType)
				m = b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return methodCache[key] = m;
		}

		internal static bool Call(MonoBehaviour mb, string name, object arg, bool withArg)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m == null) return false;
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { arg };
			object result;
			try { result = m.Invoke(mb, args); }
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " in " + mb.GetType().Name + "." + name + " " + Where(e.InnerException));
				return true;
			}
			if (result is IEnumerator) StartCoroutine(mb, (IEnumerator)result, name);
			return true;
		}

		static string Where(Exception e) { return (e.StackTrace ?? "").Split('\n')[0].Trim(); }

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			Coroutine c = new Coroutine { owner = owner, method = method };
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		// Runs a coroutine until its next yield, and decides what it waits for.
		static void Step(Coroutine c)
		{
			c.waitingFor = null;
			while (c.stack.Count > 0)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogError(e.GetType().Name + ": " + e.Message + " in coroutine of " + c.owner.GetType().Name + " " + Where(e));
					c.stack.Clear(); break;
				}
				if (!more) { c.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
				if (y is WaitForSeconds) c.waitingFor = Time.time + ((WaitForSeconds)y).seconds;
				else if (y is Coroutine || y is AsyncOperation || y is WWW) c.waitingFor = y;
				else c.waitingFor = Time.frameCount;
				return;
			}
			c.done = true;
			coroutines.Remove(c);
		}

		static bool Ready(Coroutine c)
		{
			object w = c.waitingFor;
			if (w is float) return Time.time >= (float)w;
			if (w is int) return Time.frameCount > (int)w;
			if (w is Coroutine) return ((Coroutine)w).done || !coroutines.Contains((Coroutine)w);
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is WWW) return ((WWW)w).isDone;
			return true;
		}

		internal static void DestroyLater(Object o, float t)
		{
			if (o) destroyQueue.Add(new KeyValuePair<Object, float>(o, Time.time + t));
		}

		internal static void DestroyNow(Object o)
		{
			if (!o) return;
			GameObject go = o as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyNow(c);
				go.destroyed = true;
				if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
				objects.Remove(go);
				return;
			}
			MonoBehaviour mb = o as MonoBehaviour;
			if (mb != null && mb.awoken)
			{
				if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable", null, false);
				Call(mb, "OnDestroy", null, false);
			}
			o.destroyed = true;
			if (o is Component && !(o is Transform)) ((Component)o).gameObject.components.Remove((Component)o);
			coroutines.RemoveAll(c => c.owner == (object)o);
			invokes.RemoveAll(i => i.owner == (object)o);
		}

		// Instantiate: a deep copy of the hierarchy; references inside it point at the copies.
		internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
		{
			GameObject src = original is Component ? ((Component)original).gameObject : original as GameObject;
			if (src == null)
			{
				Object copy = original.CloneShallow();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(new RefEq());
			List<GameObject> made = new List<GameObject>();
			GameObject root = CopyTree(src, null, map, made);
			root.name = src.name + "(Clone)";
			foreach (Object copy in map.Values.ToList())
				if (copy is Component) Remap(copy, map);
			if (pos.HasValue) root.transform.position = pos.Value;
			if (rot.HasValue) root.transform.rotation = rot.Value;
			foreach (GameObject go in made)
				foreach (Component c in go.components.ToArray()) Added(c);
			return map[original];
		}

		class RefEq : IEqualityComparer<Object>
		{
			public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }
			public int GetHashCode(Object o) { return o.GetHashCode(); }
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<GameObject> made)
		{
			GameObject go = new GameObject(src.name, true);
			go.tag = src.tag; go.layer = src.layer; go.activeSelfFlag = src.activeSelfFlag;
			map[src] = go;
			made.Add(go);
			go.components.Clear();
			foreach (Component c in src.components)
			{
				Component copy = (Component)c.CloneShallow();
				copy.gameObject = go;
				if (copy is MonoBehaviour) { ((MonoBehaviour)copy).awoken = false; ((MonoBehaviour)copy).started = false; }
				if (copy is Transform) { Transform t = (Transform)copy; go.transform = t; t.children = new List<Transform>(); t.parentT = null; }
				go.components.Add(copy);
				map[c] = copy;
			}
			go.transform.SetParentKeepLocal(parent);
			foreach (Transform child in src.transform.children) CopyTree(child.gameObject, go.transform, map, made);
			return go;
		}

		static void Remap(Object copy, Dictionary<Object, Object> map)
		{
			for (Type t = copy.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.Name == "parentT" || f.Name == "children") continue;
					object v = f.GetValue(copy);
					Object o = v as Object;
					if (o != null && map.ContainsKey(o)) f.SetValue(copy, map[o]);
					else if (v is Array && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
					{
						Array a = (Array)((Array)v).Clone();
						for (int i = 0; i < a.Length; i++) { Object e = a.GetValue(i) as Object; if (e != null && map.ContainsKey(e)) a.SetValue(map[e], i); }
						f.SetValue(copy, a);
					}
					else if (v is IList && v.GetType().IsGenericType && !f.IsInitOnly)
					{
						IList l = (IList)Activator.CreateInstance(v.GetType());
						foreach (object e in (IList)v) l.Add(e is Object && map.ContainsKey((Object)e) ? map[(Object)e] : e);
						f.SetValue(copy, l);
					}
				}
		}

		// Loads a registered scene at once: the old scene's objects go (but those kept on load), the
		// new scene's objects all exist before the first Awake, then OnLevelWasLoaded goes to all.
		public static void LoadScene(int index)
		{
			foreach (GameObject go in objects.ToArray())
				if (go && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			Application.loadedLevel = index;
			Application.loadedLevelName = scenes[index].Key;
			Time.levelLoadTime = Time.time;
			// This line for each loaded level is printed here only; Unity prints nothing on a
			// load.
			output("[level " + index + " " + scenes[index].Key + " loaded]");
			List<MonoBehaviour> wake = null;
			List<MonoBehaviour> outer = pendingWake;
			pendingWake = new List<MonoBehaviour>();
			try { scenes[index].Value(); wake = pendingWake; }
			finally { pendingWake = outer; }
			foreach (MonoBehaviour mb in wake) Wake(mb);
			foreach (GameObject go in objects.ToArray())
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
					if (mb && mb.awoken && mb.enabled && go.activeInHierarchy) Call(mb, "OnLevelWasLoaded", index, true);
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			foreach (GameObject go in objects.ToArray())
				if (go && go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
					{
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb && mb.awoken && mb.enabled && go.activeInHierarchy) yield return mb;
					}
		}

		// One frame of the player loop.
		public static void Frame()
		{
			if (quit) return;
			{
				Time.Advance();
				Input.BeginFrame();
				if (pendingLevel >= 0) { int l = pendingLevel; pendingLevel = -1; LoadScene(l); }
				if (pendingAsync != null) pendingAsync.Tick();

				fixedAccumulator += Time.deltaTime;
				while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
				{
					fixedAccumulator -= Time.fixedDeltaTime;
					Time.inFixed = true;
					// Every live behaviour gets FixedUpdate here, started or not, so one added
					// since the last frame gets FixedUpdate before its Start, whereas Unity runs
					// Start before the first FixedUpdate.
					foreach (MonoBehaviour mb in Live()) Call(mb, "FixedUpdate", null, false);
					Physics.Step(Time.fixedDeltaTime);
					Time.inFixed = false;
				}

				foreach (MonoBehaviour mb in Live())
					if (!mb.started) { mb.started = true; Call(mb, "Start", null, false); }
				foreach (MonoBehaviour mb in Live()) if (mb.started) Call(mb, "Update", null, false);

				foreach (Invocation inv in invokes.ToArray())
				{
					if (!invokes.Contains(inv) || Time.time < inv.at) continue;
					if (!inv.owner) { invokes.Remove(inv); continue; }
					if (inv.rate > 0) inv.at += inv.rate; else invokes.Remove(inv);
					Call(inv.owner, inv.method, null, false);
				}
				foreach (Coroutine c in coroutines.ToArray())
				{
					if (!coroutines.Contains(c)) continue;
					if (!c.owner || !c.owner.gameObject.activeInHierarchy) { coroutines.Remove(c); continue; }
					if (Ready(c)) Step(c);
				}
				foreach (MonoBehaviour mb in Live()) if (mb.started) Call(mb, "LateUpdate", null, false);

				GUI.BeginFrame();
				// OnGUI runs once per frame here, while Unity calls it several times a frame, once
				// for each GUI event such as layout, repaint and input.
				foreach (MonoBehaviour mb in Live()) if (mb.started) { GUI.BeginCall(); Call(mb, "OnGUI", null, false); }
				GUI.EndFrame();

				foreach (KeyValuePair<Object, float> d in destroyQueue.ToArray())
					if (Time.time >= d.Value) { destroyQueue.Remove(d); DestroyNow(d.Key); }
				Input.EndFrame();
			}
		}

		public static void Run(float seconds)
		{
			int frames = Mathf.RoundToInt(seconds / FrameTime);
			for (int i = 0; i < frames && !quit; i++) Frame();
		}
	}
}
