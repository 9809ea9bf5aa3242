// Stand-in for the game engine's rendering, audio, camera and physics types (UnityEngine): state
// only for rendering and audio; a small physics stand-in (velocity and gravity integrated in fixed
// steps, bodies resting on colliders below, triggers entered, raycasts against collider boxes) and
// a plain perspective camera. Nothing is drawn or played. Not the engine itself.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8, ARGB32 = 5, RGB24 = 3, RGBA32 = 4, RGB = 3 }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public class Texture : Object
	{
		public int width, height;
		public FilterMode filterMode;
		public TextureWrapMode wrapMode;
	}
	public class Texture2D : Texture
	{
		public Texture2D(int w, int h) { width = w; height = h; name = ""; }
		public Texture2D(int w, int h, TextureFormat f, bool mip) : this(w, h) { }
		public void ReadPixels(Rect r, int x, int y) { }
		public void ReadPixels(Rect r, int x, int y, bool mip) { }
		public void Apply() { }
		public void SetPixel(int x, int y, Color c) { }
		/// <summary>
		/// GetPixel gives Color.clear for every pixel in this stub, whatever SetPixel wrote, unlike
		/// Unity, which returns the stored pixel colour.
		/// </summary>
		public Color GetPixel(int x, int y) { return Color.clear; }
		public Color[] GetPixels(int x, int y, int w, int h) { return new Color[w * h]; }
		public void SetPixels(int x, int y, int w, int h, Color[] c) { }
		/// <summary>
		/// EncodeToPNG gives an empty array in this stub, unlike Unity, which returns the encoded
		/// PNG bytes.
		/// </summary>
		public byte[] EncodeToPNG() { return new byte[0]; }
		/// <summary>
		/// LoadImage reports success without reading the data or resizing the texture, unlike
		/// Unity, which decodes the image into it.
		/// </summary>
		public bool LoadImage(byte[] data) { return true; }
	}
	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public RenderTexture(int w, int h, int depth) { width = w; height = h; }
	}
	/// <summary>
	/// Find returns a new shader for any name in this stub, unlike Unity, which returns null when
	/// no shader has that name.
	/// </summary>
	public class Shader : Object { public static Shader Find(string n) { return new Shader { name = n }; } }
	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
		public Shader shader;
		public Vector2 mainTextureOffset, mainTextureScale = Vector2.one;
		public Material() { }
		public Material(Material m) { mainTexture = m.mainTexture; color = m.color; shader = m.shader; name = m.name; }
		/// <summary>
		/// Only "_Color" is stored, and GetColor ignores its name, unlike Unity, which keeps a
		/// colour for each named property.
		/// </summary>
		public void SetColor(string n, Color c) { if (n == "_Color") color = c; }
		public Color GetColor(string n) { return color; }
		public void SetTexture(string n, Texture t) { mainTexture = t; }
	}
	public class Font : Object { }
	public class Mesh : Object { }
	public class MeshFilter : Component { public Mesh mesh, sharedMesh; }
	public class Renderer : Component
	{
		public bool enabled = true, castShadows, receiveShadows;
		Material own;
		public Material sharedMaterial;
		public Material[] sharedMaterials = new Material[0];
		// The first use of material gives this renderer its own copy, as the engine does.
		public Material material
		{
			get { if (own == null) { own = sharedMaterial != null ? new Material(sharedMaterial) : new Material(); sharedMaterial = own; } return own; }
			set { own = value; sharedMaterial = value; }
		}
		/// <summary>
		/// materials holds just the one material in this stub, unlike Unity, which returns each of
		/// the renderer's materials.
		/// </summary>
		public Material[] materials { get { return new[] { material }; } set { if (value.Length > 0) material = value[0]; } }
		/// <summary>
		/// The box here comes from the object's position and lossy scale, unlike Unity, which
		/// bounds the rendered mesh in world space.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
		/// <summary>
		/// isVisible only mirrors enabled here, unlike Unity, where it is true only when some
		/// camera sees the renderer.
		/// </summary>
		public bool isVisible { get { return enabled; } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { }
	public class LineRenderer : Renderer { }
	public class ParticleSystem : Component
	{
		public bool isPlaying, loop;
		public float emissionRate, startSpeed, startSize;
		public bool enableEmission = true;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Emit(int n) { }
	}
	public class GUIElement : Behaviour { }
	public class GUITexture : GUIElement { public Texture texture; public Color color = Color.gray; public Rect pixelInset; }
	public class GUIText : GUIElement { public string text = ""; public Material material = new Material(); }
	public class Light : Behaviour { public float intensity = 1; public Color color = Color.white; }
	public struct TreeInstance { public Vector3 position; }
	public class TerrainData : Object { public TreeInstance[] treeInstances = new TreeInstance[0]; }
	public class Terrain : Behaviour
	{
		public float detailObjectDistance, treeDistance, basemapDistance, heightmapPixelError, treeBillboardDistance, treeCrossFadeLength;
		public bool castShadows;
		public TerrainData terrainData = new TerrainData();
	}
	public class Projector : Behaviour { }
	public class LensFlare : Behaviour { }
	public class Skybox : Behaviour { public Material material; }

	public enum WrapMode { Default, Once, Loop, PingPong = 4, ClampForever = 8 }
	public class AnimationState { public string name; public float speed = 1, time, normalizedTime, weight; public bool enabled; public WrapMode wrapMode; public float length = 1; }
	public class AnimationClip : Object { public float length = 1; }
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool playAutomatically = true, isPlaying;
		public WrapMode wrapMode;
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		/// <summary>
		/// Any name gets a new state here, unlike Unity, which returns null for an animation it
		/// does not have.
		/// </summary>
		public AnimationState this[string n] { get { AnimationState s; if (!states.TryGetValue(n, out s)) states[n] = s = new AnimationState { name = n }; return s; } }
		public bool Play() { isPlaying = true; return true; }
		public bool Play(string n) { isPlaying = true; return true; }
		public void CrossFade(string n) { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Sample() { }
		public bool IsPlaying(string n) { return isPlaying; }
	}

	public class AudioClip : Object { public float length = 1; public int samples, frequency = 44100, channels = 1; }
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1, minDistance = 1, maxDistance = 500, panLevel, time;
		public bool loop, mute, playOnAwake = true, ignoreListenerVolume;
		public bool isPlaying;
		public List<AudioClip> oneShots = new List<AudioClip>();
		public void Play() { isPlaying = clip != null; }
		public void Play(ulong delay) { Play(); }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip c) { oneShots.Add(c); }
		public void PlayOneShot(AudioClip c, float volume) { oneShots.Add(c); }
		public static void PlayClipAtPoint(AudioClip c, Vector3 p) { }
	}

	public enum CameraClearFlags { Skybox = 1, Color = 2, Depth = 3, Nothing = 4 }
	// A plain perspective camera looking along its forward axis, over the whole screen.
	public class Camera : Behaviour
	{
		public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000, depth, orthographicSize = 5, aspect = 4f / 3f;
		public bool orthographic;
		public Color backgroundColor;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags;
		public RenderTexture targetTexture;
		public Rect rect = new Rect(0, 0, 1, 1);
		public static Camera main { get { GameObject g = GameObject.FindGameObjectWithTag("MainCamera"); return g == null ? null : g.GetComponent<Camera>(); } }
		public static Camera[] allCameras { get { return FindObjectsOfType(typeof(Camera)).Cast<Camera>().Where(c => c.enabled).ToArray(); } }
		float Focal { get { return Screen.height * 0.5f / (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = transform.InverseTransformPoint(p);
			if (orthographic) return new Vector3(Screen.width / 2f + l.x * Screen.height / (2 * orthographicSize), Screen.height / 2f + l.y * Screen.height / (2 * orthographicSize), l.z);
			float z = Math.Abs(l.z) < 1e-5f ? 1e-5f : l.z;
			return new Vector3(Screen.width / 2f + l.x / z * Focal, Screen.height / 2f + l.y / z * Focal, l.z);
		}
		public Ray ScreenPointToRay(Vector3 s)
		{
			if (orthographic)
				return new Ray(transform.TransformPoint(new Vector3((s.x - Screen.width / 2f) * 2 * orthographicSize / Screen.height, (s.y - Screen.height / 2f) * 2 * orthographicSize / Screen.height, 0)), transform.forward);
			Vector3 d = new Vector3(s.x - Screen.width / 2f, s.y - Screen.height / 2f, Focal);
			return new Ray(transform.position, transform.TransformDirection(d));
		}
		/// <summary>
		/// s.z is taken as the distance along the ray here, unlike Unity, which takes it as depth
		/// along the camera's forward axis, so off-centre points land nearer the camera.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 s) { Ray r = ScreenPointToRay(s); return r.GetPoint(s.z); }
		public void Render() { }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 o, Vector3 d) { origin = o; direction = d.normalized; }
		public Vector3 GetPoint(float d) { return origin + direction * d; }
	}
	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}
	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 c, Vector3 s) { center = c; size = s; }
		public Vector3 extents { get { return size * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
		public bool Contains(Vector3 p) { Vector3 a = min, b = max; return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z; }
		public bool Intersects(Bounds o) { Vector3 a = min, b = max, c = o.min, d = o.max; return a.x <= d.x && b.x >= c.x && a.y <= d.y && b.y >= c.y && a.z <= d.z && b.z >= c.z; }
		// The ray's distance to the box (slab test), or -1 if it misses.
		public float Hit(Ray r)
		{
			float tmin = 0, tmax = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				float o = r.origin[i], d = r.direction[i], lo = min[i], hi = max[i];
				if (Math.Abs(d) < 1e-8f) { if (o < lo || o > hi) return -1; continue; }
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				tmin = Math.Max(tmin, Math.Min(t1, t2)); tmax = Math.Min(tmax, Math.Max(t1, t2));
				if (tmin > tmax) return -1;
			}
			return tmin;
		}
	}

	public class PhysicMaterial : Object { public float dynamicFriction, staticFriction, bounciness; }
	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public PhysicMaterial material, sharedMaterial;
		public Rigidbody attachedRigidbody { get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody b = t.GetComponent<Rigidbody>(); if (b) return b; } return null; } }
		/// <summary>
		/// A MeshCollider falls back to this unit cube here, unlike Unity, which bounds its mesh.
		/// </summary>
		protected virtual Bounds Local() { return new Bounds(Vector3.zero, Vector3.one); }
		// The box around the collider in world space, its rotation included.
		public Bounds bounds
		{
			get
			{
				Bounds l = Local();
				Vector3 lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), hi = -lo;
				for (int i = 0; i < 8; i++)
				{
					Vector3 c = transform.TransformPoint(l.center + Vector3.Scale(l.extents, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1)));
					lo = new Vector3(Math.Min(lo.x, c.x), Math.Min(lo.y, c.y), Math.Min(lo.z, c.z));
					hi = new Vector3(Math.Max(hi.x, c.x), Math.Max(hi.y, c.y), Math.Max(hi.z, c.z));
				}
				return new Bounds((lo + hi) * 0.5f, hi - lo);
			}
		}
	}
	public class BoxCollider : Collider { public Vector3 center, size = Vector3.one; protected override Bounds Local() { return new Bounds(center, size); } }
	public class SphereCollider : Collider { public Vector3 center; public float radius = 0.5f; protected override Bounds Local() { return new Bounds(center, Vector3.one * radius * 2); } }
	public class CapsuleCollider : Collider { public Vector3 center; public float radius = 0.5f, height = 2; protected override Bounds Local() { return new Bounds(center, new Vector3(radius * 2, height, radius * 2)); } }
	public class MeshCollider : Collider { public Mesh sharedMesh; }
	public class WheelCollider : Collider { public float radius = 0.5f, motorTorque, brakeTorque, steerAngle; }

	public struct ContactPoint
	{
		public Vector3 point, normal;
		public Collider thisCollider, otherCollider;
	}
	public class Collision
	{
		public Vector3 relativeVelocity;
		public Collider collider;
		public ContactPoint[] contacts = new ContactPoint[0];
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange = 2 }
	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
	public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }
	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity, centerOfMass;
		public float mass = 1, drag, angularDrag = 0.05f, maxAngularVelocity = 7;
		public bool useGravity = true, isKinematic, detectCollisions = true, freezeRotation;
		public RigidbodyInterpolation interpolation;
		public CollisionDetectionMode collisionDetectionMode;
		internal bool grounded;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
		public void AddForce(Vector3 f, ForceMode m)
		{
			if (isKinematic) return;
			float dt = Time.fixedDeltaTime;
			velocity += m == ForceMode.Impulse ? f / mass : m == ForceMode.VelocityChange ? f : m == ForceMode.Acceleration ? f * dt : f * dt / mass;
		}
		public void AddRelativeForce(Vector3 f) { AddForce(transform.TransformDirection(f)); }
		public void AddRelativeForce(Vector3 f, ForceMode m) { AddForce(transform.TransformDirection(f), m); }
		/// <summary>
		/// AddTorque and AddRelativeTorque do nothing here, unlike Unity, which changes the body's
		/// angular velocity.
		/// </summary>
		public void AddTorque(Vector3 t) { }
		public void AddRelativeTorque(Vector3 t) { }
		public void MovePosition(Vector3 p) { transform.position = p; }
		public void MoveRotation(Quaternion q) { transform.rotation = q; }
		/// <summary>
		/// Only the linear velocity is returned here, unlike Unity, which adds the spin from
		/// angularVelocity at that point.
		/// </summary>
		public Vector3 GetPointVelocity(Vector3 p) { return velocity; }
		public void Sleep() { velocity = Vector3.zero; }
		public void WakeUp() { }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();
		static HashSet<KeyValuePair<Collider, Collider>> colliding = new HashSet<KeyValuePair<Collider, Collider>>();
		internal static void Reset() { touching.Clear(); colliding.Clear(); gravity = new Vector3(0, -9.81f, 0); }

		static IEnumerable<Collider> Colliders()
		{
			foreach (GameObject go in Engine.objects.ToArray())
				if (go && go.activeInHierarchy)
					foreach (Collider c in go.components.OfType<Collider>()) if (c && c.enabled) yield return c;
		}

		// One fixed step: each body moves by its velocity, falls, rests on the colliders below it, is
		// stopped by the sides of the others (colliding on the first touch), and enters and leaves
		// trigger colliders.
		internal static void Step(float dt)
		{
			List<Collider> all = Colliders().ToList();
			foreach (Rigidbody body in Object.FindObjectsOfType(typeof(Rigidbody)).Cast<Rigidbody>())
			{
				if (body.isKinematic) continue;
				List<Collider> own = all.Where(c => c.attachedRigidbody == body).ToList();
				if (own.Count == 0) { body.transform.position += body.velocity * dt; continue; }
				if (body.useGravity) body.velocity += gravity * dt;
				body.velocity *= Mathf.Clamp01(1 - body.drag * dt);
				body.transform.position += body.velocity * dt;
				Bounds b = own[0].bounds;
				body.grounded = false;
				foreach (Collider c in all)
				{
					if (c.isTrigger || own.Contains(c)) continue;
					Bounds g = c.bounds;
					KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(own[0], c);
					Vector3 before = body.velocity;
					bool overX = b.min.x < g.max.x && b.max.x > g.min.x && b.min.z < g.max.z && b.max.z > g.min.z;
					// Resting: the body's bottom went at most half its height into the top of the collider.
					if (overX && b.min.y <= g.max.y && b.min.y >= g.max.y - Math.Max(0.5f, b.size.y * 0.5f) && body.velocity.y <= 0)
					{
						body.transform.position += new Vector3(0, g.max.y - b.min.y, 0);
						body.velocity = new Vector3(body.velocity.x, 0, body.velocity.z);
						body.grounded = true;
						b = own[0].bounds;
						Collide(pair, before, Vector3.up);
					}
					else if (Overlap(b, g, 0) > 0.01f && Overlap(b, g, 1) > 0.01f && Overlap(b, g, 2) > 0.01f)
					{
						// Against its side: pushed back out along the shallower level axis, losing that speed.
						int axis = Overlap(b, g, 0) < Overlap(b, g, 2) ? 0 : 2;
						Vector3 normal = Vector3.zero;
						normal[axis] = b.center[axis] < g.center[axis] ? -1 : 1;
						body.transform.position += normal * Overlap(b, g, axis);
						if (Vector3.Dot(body.velocity, normal) < 0) body.velocity -= normal * Vector3.Dot(body.velocity, normal);
						b = own[0].bounds;
						Collide(pair, before, normal);
					}
					else if (Overlap(b, g, 0) < -0.05f || Overlap(b, g, 1) < -0.05f || Overlap(b, g, 2) < -0.05f)
						colliding.Remove(pair);
				}
				foreach (Collider trigger in all.Where(c => c.isTrigger && !own.Contains(c)))
				{
					KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(own[0], trigger);
					bool inside = own[0].bounds.Intersects(trigger.bounds);
					if (inside && touching.Add(pair)) Enter(own[0], trigger);
					else if (!inside && touching.Remove(pair)) { trigger.SendMessage("OnTriggerExit", own[0], SendMessageOptions.DontRequireReceiver); }
				}
			}
			touching.RemoveWhere(p => !p.Key || !p.Value);
			colliding.RemoveWhere(p => !p.Key || !p.Value);
		}

		static float Overlap(Bounds a, Bounds b, int axis) { return Math.Min(a.max[axis], b.max[axis]) - Math.Max(a.min[axis], b.min[axis]); }

		// A body's first touch of a collider is a collision.
		static void Collide(KeyValuePair<Collider, Collider> pair, Vector3 velocity, Vector3 normal)
		{
			if (colliding.Add(pair)) Collide(pair.Key, pair.Value, velocity, normal);
		}

		// A body moving at `velocity` hits a collider: its object hears of it, as the engine reports it.
		public static void Collide(Collider body, Collider other, Vector3 velocity, Vector3 normal)
		{
			Collision c = new Collision { collider = other, relativeVelocity = -velocity };
			c.contacts = new[] { new ContactPoint { point = body.bounds.center, normal = normal, thisCollider = body, otherCollider = other } };
			body.attachedRigidbody.gameObject.SendMessage("OnCollisionEnter", c, SendMessageOptions.DontRequireReceiver);
		}

		// A collider enters a trigger: both sides hear of it, as the engine tells them.
		public static void Enter(Collider body, Collider trigger)
		{
			trigger.SendMessage("OnTriggerEnter", body, SendMessageOptions.DontRequireReceiver);
			if (body) body.transform.root.gameObject.SendMessage("OnTriggerEnter", trigger, SendMessageOptions.DontRequireReceiver);
		}

		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { return Raycast(ray.origin, ray.direction, out hit, distance, -1); }
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray.origin, ray.direction, out hit, float.MaxValue, -1); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int mask) { return Raycast(ray.origin, ray.direction, out hit, distance, mask); }
		public static bool Raycast(Vector3 o, Vector3 d, float distance) { RaycastHit h; return Raycast(o, d, out h, distance, -1); }
		public static bool Raycast(Vector3 o, Vector3 d, out RaycastHit hit, float distance) { return Raycast(o, d, out hit, distance, -1); }
		public static bool Raycast(Vector3 o, Vector3 d, out RaycastHit hit, float distance, int mask)
		{
			hit = new RaycastHit { distance = float.MaxValue };
			Ray r = new Ray(o, d);
			foreach (Collider c in Colliders())
			{
				// As with the engine, a ray starting inside a collider does not see it.
				if (c.isTrigger || (mask & (1 << c.gameObject.layer)) == 0 || c.bounds.Contains(o)) continue;
				float t = c.bounds.Hit(r);
				// The hit normal is the reversed ray direction here, unlike Unity, which gives the
				// surface normal of the face that was struck.
				if (t >= 0 && t <= distance && t < hit.distance) hit = new RaycastHit { distance = t, point = r.GetPoint(t), collider = c, normal = -r.direction };
			}
			return hit.collider != null;
		}
	}
}

namespace UnityEngine
{
	public class TextMesh : Component { public string text = ""; public Color color = Color.white; }
}
