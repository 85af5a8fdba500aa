// Stand-in for the UnityEngine runtime, not Unity itself: a small simulated engine (objects, components,
// messages found by name, coroutines on simulated time, box triggers and raycasts, an orthographic camera,
// the mouse, levels, PlayerPrefs in memory, blank placeholder assets) so that the game's own scripts run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed, keep;
		internal virtual bool Dead { get { return destroyed; } }
		string objectName = "";
		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.Dead, bNull = ReferenceEquals(b, null) || b.Dead;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name; }

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? ((Component)o).gameObject;
			go.keep = true;
		}
		public static Object FindObjectOfType(Type type)
		{
			return Engine.objects.SelectMany(o => o.components).FirstOrDefault(c => type.IsInstanceOfType(c));
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		internal List<Component> components = new List<Component>();
		public Transform transform;

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}
		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour) Engine.Added((MonoBehaviour)c);
			return c;
		}
		public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() where T : class { return components.OfType<T>().ToArray(); }
		/// <summary>
		/// A message that no component handles is skipped silently here, whereas Unity's
		/// SendMessage by default logs an error that it had no receiver.
		/// </summary>
		public void SendMessage(string method, object value = null)
		{
			foreach (Component c in components.ToArray()) Engine.Send(c, method, value == null ? new object[0] : new[] { value });
		}
		/// <summary>
		/// Matches the name exactly, so a slash-separated hierarchy path, which Unity's
		/// GameObject.Find accepts, finds nothing here unless an object carries that literal name.
		/// </summary>
		public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(o => o.name == name); }
		/// <summary>
		/// A tag that was never defined gives null here, unlike Unity, which throws for it.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { return Engine.objects.FirstOrDefault(o => o.tag == tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.objects.Where(o => o.tag == tag).ToArray(); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal override bool Dead { get { return gameObject.destroyed; } }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
	}

	public class Transform : Component
	{
		/// <summary>
		/// A plain world position with no parent: there is no hierarchy here, so no child moves
		/// with another object as it would in Unity.
		/// </summary>
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal IEnumerator routine;
		internal float wakeTime;
		internal int frame;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		public static void print(object message) { Debug.Log(message); }
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.Run(this, null, routine); }
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			MethodInfo m = Engine.Find(GetType(), methodName, value == null ? 0 : 1);
			return Engine.Run(this, methodName, (IEnumerator)m.Invoke(this, value == null ? null : new[] { value }));
		}
		public void StopCoroutine(string methodName) { Engine.coroutines.RemoveAll(c => c.owner == this && c.methodName == methodName); }
		public void StopAllCoroutines() { Engine.coroutines.RemoveAll(c => c.owner == this); }
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public override string ToString() { return string.Format("({0:0.00}, {1:0.00}, {2:0.00})", x, y, z); }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public static Color red { get { return new Color { r = 1, a = 1 }; } }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		/// <summary>
		/// Takes the first camera found on any object, whereas Unity's Camera.main takes the first
		/// enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main { get { return Engine.objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); } }
		float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / HalfWidth * Screen.width / 2 + Screen.width / 2f,
				(p.y - c.y) / orthographicSize * Screen.height / 2 + Screen.height / 2f, p.z - c.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			Vector3 c = transform.position;
			return new Vector3((s.x - Screen.width / 2f) / (Screen.width / 2f) * HalfWidth + c.x,
				(s.y - Screen.height / 2f) / (Screen.height / 2f) * orthographicSize + c.y, c.z + s.z);
		}
	}

	public static class Input { public static Vector3 mousePosition; }

	public static class Screen
	{
		/// <summary>
		/// A fixed screen size that the host may change, whereas Unity reports the real window or
		/// device size.
		/// </summary>
		public static int width = 640, height = 960;
		public static bool showCursor = true;
	}

	public class Collider : Component
	{
		public bool isTrigger, enabled = true;
		public Vector3 center, size = new Vector3(1, 1, 1);
		/// <summary>
		/// The box ignores transform.localScale, whereas Unity scales a BoxCollider with its
		/// transform.
		/// </summary>
		internal Vector3 Min { get { return transform.position + center - size * 0.5f; } }
		internal Vector3 Max { get { return transform.position + center + size * 0.5f; } }
	}
	public class BoxCollider : Collider { }

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction)
		{
			float l = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y + direction.z * direction.z);
			this.origin = origin;
			this.direction = direction * (1 / l);
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		/// <summary>Hits the nearest box along the ray, skipping a box that holds the ray's start.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit { distance = float.MaxValue };
			foreach (Collider c in Engine.Colliders())
			{
				float near = 0, far = distance;
				float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
				float[] min = { c.Min.x, c.Min.y, c.Min.z }, max = { c.Max.x, c.Max.y, c.Max.z };
				bool inside = true, miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					inside &= o[i] > min[i] && o[i] < max[i];
					if (Math.Abs(d[i]) < 1e-6f) { miss = o[i] < min[i] || o[i] > max[i]; continue; }
					float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
					miss = near > far;
				}
				if (!miss && !inside && near < hit.distance) hit = new RaycastHit { collider = c, distance = near };
			}
			return hit.collider != null;
		}
	}

	public class Renderer : Component { public bool enabled = true; }
	public class SpriteRenderer : Renderer { public Sprite sprite; }
	public class Sprite : Object { }
	public class Material : Object { }
	public class AudioClip : Object { }

	public class Animator : Behaviour
	{
		public string state;
		public void Play(string stateName) { state = stateName; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, isPlaying;
		/// <summary>
		/// isPlaying stays true until Stop is called, whereas Unity clears it when the clip reaches
		/// its end.
		/// </summary>
		public void Play() { isPlaying = clip != null; Debug.Log("[audio] play " + clip + (loop ? " (loop)" : "")); }
		public void Stop() { isPlaying = false; Debug.Log("[audio] stop " + clip); }
		public void PlayOneShot(AudioClip sound) { Debug.Log("[audio] play " + sound); }
	}

	public static class Resources
	{
		/// <summary>Every asset is a blank placeholder that carries its path as its name.</summary>
		public static Object Load(string path, Type type)
		{
			// Every path gives a new object, whereas Unity's Resources.Load returns null when no
			// asset lies at the path.
			Object o = (Object)Activator.CreateInstance(type);
			o.name = path;
			return o;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.log(message == null ? "Null" : message.ToString()); }
	}

	public static class Application
	{
		public static void LoadLevel(int index) { Engine.pendingLevel = index; }
		/// <summary>
		/// A name missing from levelNames throws KeyNotFoundException here, whereas Unity logs an
		/// error that the level could not be loaded.
		/// </summary>
		public static void LoadLevel(string name) { Engine.pendingLevel = Engine.levelNames[name]; }
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> values = new Dictionary<string, object>();
		public static string GetString(string key) { return values.ContainsKey(key) ? (string)values[key] : ""; }
		public static void SetString(string key, string value) { values[key] = value; }
		/// <summary>
		/// A key stored with SetString throws InvalidCastException here, whereas Unity's GetInt
		/// returns the default for it.
		/// </summary>
		public static int GetInt(string key) { return values.ContainsKey(key) ? (int)values[key] : 0; }
		public static void SetInt(string key, int value) { values[key] = value; }
	}

	public static class Random
	{
		/// <summary>
		/// Fixed seed 1, so every run draws the same numbers, unlike Unity, which starts each run
		/// from a different seed.
		/// </summary>
		internal static System.Random random = new System.Random(1);
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
		public static int Range(int min, int max) { return min == max ? min : min + (int)(random.NextDouble() * (max - min)); }
	}

	public static class Mathf
	{
		public static int Abs(int value) { return Math.Abs(value); }
		public static int FloorToInt(float value) { return (int)Math.Floor(value); }
	}

	public static class GUI
	{
		public static Color contentColor;
		/// <summary>
		/// Nothing is drawn, and position and contentColor are ignored; non-empty text is trimmed
		/// and kept in Engine.labels, which Frame clears before each OnGUI pass.
		/// </summary>
		public static void Label(Rect position, string text) { if (text.Length > 0) Engine.labels.Add(text.Trim()); }
	}

	/// <summary>
	/// The simulated engine's loop: what a host calls to build levels, move the mouse and run frames.
	/// </summary>
	public static class Engine
	{
		public const float frameTime = 0.05f;
		public static float time;
		public static int frameCount;
		public static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		public static List<string> labels = new List<string>();
		public static Action<string> log = Console.WriteLine;
		/// <summary>Builds a level's objects as its scene would hold them.</summary>
		public static Action<int> buildLevel;
		public static Dictionary<string, int> levelNames = new Dictionary<string, int>();
		public static int? pendingLevel;
		public static int loadedLevel;
		/// <summary>Work that runs once a frame beside the scripts, such as tweens.</summary>
		public static event Action frameHooks;
		public static bool mouseHeld;
		static bool mouseWasHeld;
		static GameObject mouseTarget;
		static List<MonoBehaviour> awaking;
		static List<KeyValuePair<Collider, Collider>> overlaps = new List<KeyValuePair<Collider, Collider>>();

		public static void Reset()
		{
			foreach (GameObject o in objects) o.destroyed = true;
			objects.Clear();
			coroutines.Clear();
			overlaps.Clear();
			PlayerPrefs.values.Clear();
			pendingLevel = null;
			mouseHeld = mouseWasHeld = false;
			Screen.showCursor = true;
		}

		internal static void Added(MonoBehaviour behaviour)
		{
			if (awaking != null) awaking.Add(behaviour);
			else Send(behaviour, "Awake");
		}

		/// <summary>Destroys all but the kept objects, builds the level, then wakes what it built.</summary>
		public static void LoadLevel(int level)
		{
			pendingLevel = null;
			foreach (GameObject o in objects.Where(o => !o.keep)) o.destroyed = true;
			objects.RemoveAll(o => o.destroyed);
			coroutines.RemoveAll(c => c.owner == null);
			awaking = new List<MonoBehaviour>();
			loadedLevel = level;
			buildLevel(level);
			List<MonoBehaviour> woken = awaking;
			awaking = null;
			foreach (MonoBehaviour b in woken) Send(b, "Awake");
		}

		public static void Frame()
		{
			frameCount++;
			time = (float)(frameCount * (double)frameTime);
			foreach (MonoBehaviour b in Behaviours().Where(b => !b.started).ToList())
			{
				b.started = true;
				Send(b, "Start");
			}
			Triggers();
			Mouse();
			foreach (MonoBehaviour b in Behaviours().ToList()) if (b.started) Send(b, "Update");
			foreach (Coroutine c in coroutines.ToList())
				if (coroutines.Contains(c) && c.frame < frameCount && time >= c.wakeTime - 1e-3f) Step(c);
			if (frameHooks != null) frameHooks();
			labels.Clear();
			foreach (MonoBehaviour b in Behaviours().ToList()) Send(b, "OnGUI");
			if (pendingLevel != null) LoadLevel(pendingLevel.Value);
		}

		public static void Run(float seconds)
		{
			for (float t = 0; t < seconds - 1e-4f; t += frameTime) Frame();
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			return objects.ToList().SelectMany(o => o.components).OfType<MonoBehaviour>().Where(b => b.enabled && !b.gameObject.destroyed);
		}

		internal static IEnumerable<Collider> Colliders()
		{
			return objects.Where(o => !o.destroyed).SelectMany(o => o.components).OfType<Collider>().Where(c => c.enabled);
		}

		internal static Coroutine Run(MonoBehaviour owner, string methodName, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, methodName = methodName, routine = routine };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext()) { coroutines.Remove(c); return; }
			}
			catch (Exception e)
			{
				coroutines.Remove(c);
				Report(e);
				return;
			}
			// Only WaitForSeconds delays a coroutine; any other yielded value, including a
			// Coroutine, resumes on the next frame, whereas Unity waits for a yielded Coroutine to
			// finish.
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			c.frame = frameCount;
			c.wakeTime = time + (wait == null ? 0 : wait.seconds);
		}

		internal static MethodInfo Find(Type type, string name, int arguments)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == arguments);
				if (m != null) return m;
			}
			return null;
		}

		/// <summary>Calls a message on a component if its class or a base class has it.</summary>
		public static void Send(Component c, string message, params object[] args)
		{
			MethodInfo m = Find(c.GetType(), message, args.Length);
			if (m == null || c.gameObject.destroyed) return;
			try { m.Invoke(c, args); }
			catch (TargetInvocationException e) { Report(e.InnerException); }
		}

		static void Report(Exception e)
		{
			log("Exception: " + e.GetType().Name + ": " + e.Message + " at " + (e.StackTrace ?? "").Split('\n')[0].Trim());
		}

		static void Triggers()
		{
			List<Collider> all = Colliders().ToList();
			List<KeyValuePair<Collider, Collider>> now = new List<KeyValuePair<Collider, Collider>>();
			// Enter and exit fire for each trigger box overlapping a non-trigger box on another
			// object, with no Rigidbody needed as Unity requires; two triggers never fire, and no
			// OnTriggerStay is sent.
			foreach (Collider t in all.Where(c => c.isTrigger))
				foreach (Collider c in all.Where(c => !c.isTrigger && c.gameObject != t.gameObject))
				{
					Vector3 a0 = t.Min, a1 = t.Max, b0 = c.Min, b1 = c.Max;
					if (a0.x < b1.x && b0.x < a1.x && a0.y < b1.y && b0.y < a1.y && a0.z < b1.z && b0.z < a1.z)
						now.Add(new KeyValuePair<Collider, Collider>(t, c));
				}
			List<KeyValuePair<Collider, Collider>> exits = overlaps.Where(p => !now.Contains(p) && !p.Key.gameObject.destroyed && !p.Value.gameObject.destroyed).ToList();
			List<KeyValuePair<Collider, Collider>> enters = now.Where(p => !overlaps.Contains(p)).ToList();
			overlaps = now;
			foreach (var p in exits) { p.Key.gameObject.SendMessage("OnTriggerExit", p.Value); p.Value.gameObject.SendMessage("OnTriggerExit", p.Key); }
			foreach (var p in enters) { p.Key.gameObject.SendMessage("OnTriggerEnter", p.Value); p.Value.gameObject.SendMessage("OnTriggerEnter", p.Key); }
		}

		static void Mouse()
		{
			if (mouseHeld && !mouseWasHeld)
			{
				RaycastHit hit;
				Camera cam = Camera.main;
				Vector3 origin = cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
				mouseTarget = Physics.Raycast(new Ray(origin, new Vector3(0, 0, 1)), out hit, 1000) ? hit.collider.gameObject : null;
				if (mouseTarget != null) mouseTarget.SendMessage("OnMouseDown");
			}
			else if (mouseHeld && mouseTarget != null) mouseTarget.SendMessage("OnMouseDrag");
			else if (!mouseHeld && mouseWasHeld && mouseTarget != null) mouseTarget.SendMessage("OnMouseUp");
			mouseWasHeld = mouseHeld;
		}
	}
}
