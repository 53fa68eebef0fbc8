// Stand-in for the Unity engine (UnityEngine), not the engine itself: nothing is drawn, heard or
// simulated. It holds the members that src/ calls and a plain player loop (PlayerLoop) that the
// host, example/ or tests/, drives: scene loads, frames, messages, timed destroys and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool destroyed;

		static bool Alive (Object o) => (object)o != null && !o.destroyed;
		public static implicit operator bool (Object o) => Alive (o);
		public static bool operator == (Object a, Object b) => ReferenceEquals (a, b) || !Alive (a) && !Alive (b);
		public static bool operator != (Object a, Object b) => !(a == b);

		public static void Destroy (Object o) => PlayerLoop.pending.Add (o);
		public static void Destroy (Object o, float seconds) => PlayerLoop.After (seconds, () => Destroy (o));
		public static void DontDestroyOnLoad (Object o) => ((o as GameObject) ?? ((Component)o).gameObject).kept = true;
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> comps = new List<Component> ();
		internal bool kept;
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

		public GameObject () : this ("New Game Object") { }
		public GameObject (string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			comps.Add (transform);
			PlayerLoop.all.Add (this);
		}

		public void SetActive (bool value) {
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was != activeInHierarchy && !PlayerLoop.building) {
				PlayerLoop.Toggle (this, value);
			}
		}

		// A Transform subtype (RectTransform) takes the place of the object's transform.
		public T AddComponent<T> () where T : Component, new () {
			T c = new T { gameObject = this };
			if (c is Transform t) {
				comps [0] = transform = t;
			} else {
				comps.Add (c);
			}
			if (c is Behaviour b && activeInHierarchy && !PlayerLoop.building) {
				PlayerLoop.Enable (b);
			}
			return c;
		}

		public T GetComponent<T> () where T : class {
			foreach (Component c in comps) {
				if (c is T t) {
					return t;
				}
			}
			return null;
		}

		public static GameObject Find (string name) {
			foreach (GameObject g in PlayerLoop.all) {
				if (g.name == name && g.activeInHierarchy) {
					return g;
				}
			}
			return null;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T> () where T : class => gameObject.GetComponent<T> ();
	}

	public class Behaviour : Component {
		bool on = true;
		internal bool awake;
		public bool enabled {
			get => on;
			set {
				if (on == value) {
					return;
				}
				on = value;
				if (awake && gameObject.activeInHierarchy && !PlayerLoop.building) {
					PlayerLoop.Send (this, value ? "OnEnable" : "OnDisable");
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		/// <summary>
		/// This returns nothing, unlike Unity's StartCoroutine, which gives a Coroutine handle that
		/// StopCoroutine can use.
		/// </summary>
		public void StartCoroutine (IEnumerator routine) => PlayerLoop.Resume (this, routine);
	}

	public class Transform : Component {
		public Vector3 localPosition, eulerAngles;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		Transform up;
		readonly List<Transform> children = new List<Transform> ();

		// No rotation or scale of the parent applies to its children.
		public Vector3 position {
			get => up ? up.position + localPosition : localPosition;
			set => localPosition = up ? value - up.position : value;
		}
		public Transform parent { get => up; set => SetParent (value); }

		public Vector3 forward {
			get {
				double x = eulerAngles.x * Math.PI / 180, y = eulerAngles.y * Math.PI / 180;
				return new Vector3 ((float)(Math.Sin (y) * Math.Cos (x)), (float)-Math.Sin (x), (float)(Math.Cos (y) * Math.Cos (x)));
			}
		}

		public void SetParent (Transform p) => SetParent (p, true);
		public void SetParent (Transform p, bool worldPositionStays) {
			Vector3 world = position;
			up?.children.Remove (this);
			up = p;
			p?.children.Add (this);
			if (worldPositionStays) {
				position = world;
			}
		}
		public Transform GetChild (int index) => children [index];
		public int childCount => children.Count;
		public void DetachChildren () {
			foreach (Transform t in children.ToArray ()) {
				t.SetParent (null);
			}
		}
	}

	public class RectTransform : Transform {
		public Vector2 sizeDelta;
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3 (0, 0, 0);
		public static Vector3 down => new Vector3 (0, -1, 0);
		public float magnitude => (float)Math.Sqrt (x * x + y * y + z * z);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float f) => new Vector3 (a.x * f, a.y * f, a.z * f);
		public static bool operator == (Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
		public static bool operator != (Vector3 a, Vector3 b) => !(a == b);
		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta) {
			Vector3 d = target - current;
			float m = d.magnitude;
			return m <= maxDistanceDelta ? target : current + d * (maxDistanceDelta / m);
		}
		/// <summary>
		/// Trailing zeros are dropped, so zero prints as 0. Unity prints a fixed number of decimals
		/// for each component.
		/// </summary>
		public override string ToString () => $"({x:0.##}, {y:0.##}, {z:0.##})";
	}

	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
	}

	public static class Time {
		public static float deltaTime, timeScale = 1;
	}

	// Kept in memory for the life of the process.
	public static class PlayerPrefs {
		static readonly Dictionary<string, int> ints = new Dictionary<string, int> ();
		public static int GetInt (string key) => GetInt (key, 0);
		public static int GetInt (string key, int defaultValue) => ints.TryGetValue (key, out int v) ? v : defaultValue;
		public static void SetInt (string key, int value) => ints [key] = value;
		public static bool HasKey (string key) => ints.ContainsKey (key);
		public static void DeleteKey (string key) => ints.Remove (key);
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application {
		public static int loadedLevel { get; internal set; } = -1;
		public static void LoadLevel (int index) => PlayerLoop.next = index;
		/// <summary>
		/// In this stub LoadLevelAsync returns nothing and loads at the same point as LoadLevel.
		/// Unity's returns an AsyncOperation that reports progress.
		/// </summary>
		public static void LoadLevelAsync (int index) => PlayerLoop.next = index;
		// There is no browser: the address goes to the console.
		public static void OpenURL (string url) => Console.WriteLine ("open " + url);
		// The stand-in ad service is on this machine, so the local network reaches it.
		public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
	}

	public static class Debug {
		public static void Log (object message) => Console.WriteLine (message);
		public static void LogWarning (object message) => Console.WriteLine ("warning: " + message);
		public static void LogError (object message) => Console.WriteLine ("error: " + message);
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class AudioClip : Object { }
	public class Sprite : Object { }
	public class Camera : Behaviour { }

	// Nothing is heard: a played clip is named on the console.
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		public void Play () => Console.WriteLine ("play " + clip?.name);
		public void PlayOneShot (AudioClip c) => Console.WriteLine ("play " + c?.name);
	}

	public static class AudioListener {
		public static bool pause;
		public static float volume = 1;
	}

	// The car physics is the engine's and is not rebuilt: a force only changes the velocity.
	public class Rigidbody : Component {
		public Vector3 velocity, angularVelocity;
		/// <summary>
		/// Unlike Unity, no mass divides the force, no gravity is added, and the velocity never
		/// moves the transform.
		/// </summary>
		public void AddForce (Vector3 force) => velocity = velocity + force * Time.deltaTime;
	}

	// A box of the transform's scale around its position.
	public class Collider : Behaviour { }
	public class MeshCollider : Collider { }
	public class WheelCollider : Collider { }
	public class Collision { }

	public static class Physics {
		public static bool Raycast (Vector3 origin, Vector3 direction, float maxDistance) {
			foreach (GameObject g in PlayerLoop.all) {
				Collider c = g.GetComponent<Collider> ();
				if (c && c.enabled && g.activeInHierarchy) {
					float enter = float.MinValue, exit = maxDistance;
					Vector3 lo = g.transform.position - g.transform.localScale * 0.5f - origin;
					Vector3 hi = lo + g.transform.localScale;
					float [,] slab = { { lo.x, hi.x, direction.x }, { lo.y, hi.y, direction.y }, { lo.z, hi.z, direction.z } };
					for (int i = 0; i < 3; i++) {
						if (slab [i, 2] == 0) {
							exit = slab [i, 0] > 0 || slab [i, 1] < 0 ? -1 : exit;
							continue;
						}
						float a = slab [i, 0] / slab [i, 2], b = slab [i, 1] / slab [i, 2];
						enter = Math.Max (enter, Math.Min (a, b));
						exit = Math.Min (exit, Math.Max (a, b));
					}
					// A ray that starts inside a collider does not hit it.
					if (enter >= 0 && enter <= exit) {
						return true;
					}
				}
			}
			return false;
		}
	}

	// The host's side of the engine: example/ and tests/ register the scene builder and run frames.
	public static class PlayerLoop {
		public static Action<int> SceneBuilder;
		public static readonly List<GameObject> all = new List<GameObject> ();
		internal static readonly List<Object> pending = new List<Object> ();
		internal static int next = -1;
		internal static bool building;
		static readonly List<(float wait, Action then)> timers = new List<(float, Action)> ();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();

		internal static void After (float seconds, Action then) => timers.Add ((seconds, then));

		internal static void Resume (MonoBehaviour owner, IEnumerator routine) {
			if (owner && routine.MoveNext ()) {
				// Here any yielded value other than WaitForSeconds waits one frame, and only a
				// destroyed owner stops the routine. Unity waits for a yielded nested routine to
				// finish and stops coroutines when the owner's object is deactivated.
				After (routine.Current is WaitForSeconds w ? w.seconds : 0, () => Resume (owner, routine));
			}
		}

		// Messages are found by name on the scripts, as they are private.
		public static void Send (Component c, string message, params object [] args) {
			if (!methods.TryGetValue ((c.GetType (), message), out MethodInfo m)) {
				m = methods [(c.GetType (), message)] = c.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			if (m == null || m.GetParameters ().Length != args.Length) {
				return;
			}
			try {
				m.Invoke (c, args);
			} catch (TargetInvocationException e) {
				Console.WriteLine ("exception: " + e.InnerException);
			}
		}

		internal static void Enable (Behaviour b) {
			if (!b.awake) {
				b.awake = true;
				Send (b, "Awake");
			}
			if (b.enabled) {
				Send (b, "OnEnable");
			}
		}

		static void Disable (Behaviour b) {
			if (b.awake && b.enabled) {
				Send (b, "OnDisable");
			}
		}

		internal static void Toggle (GameObject g, bool on) {
			foreach (Component c in g.comps.ToArray ()) {
				if (c is Behaviour b && on) {
					Enable (b);
				} else if (c is Behaviour d) {
					Disable (d);
				}
			}
			for (int i = 0; i < g.transform.childCount; i++) {
				if (g.transform.GetChild (i).gameObject.activeSelf) {
					Toggle (g.transform.GetChild (i).gameObject, on);
				}
			}
		}

		static void Kill (Object o) {
			if (!o || o is Transform) {
				return;
			}
			if (o is GameObject g) {
				while (g.transform.childCount > 0) {
					Kill (g.transform.GetChild (0).gameObject);
				}
				if (g.activeInHierarchy) {
					Toggle (g, false);
				}
				g.transform.SetParent (null);
				g.comps.ForEach (c => c.destroyed = true);
				all.Remove (g);
			} else if (o is Component c) {
				if (c is Behaviour b && c.gameObject.activeInHierarchy) {
					Disable (b);
				}
				c.gameObject.comps.Remove (c);
			}
			o.destroyed = true;
		}

		static void Flush () {
			while (pending.Count > 0) {
				Object o = pending [0];
				pending.RemoveAt (0);
				Kill (o);
			}
		}

		static IEnumerable<MonoBehaviour> Scripts () {
			foreach (GameObject g in all.ToArray ()) {
				foreach (Component c in g.comps.ToArray ()) {
					if (c is MonoBehaviour m && m && m.awake && m.enabled && g.activeInHierarchy) {
						yield return m;
					}
				}
			}
		}

		// One frame: Start, FixedUpdate (not while paused), Update, timers, destroys, then a scene
		// load. Returns whether it loaded a scene.
		public static bool Frame () {
			// Each frame here is a fixed 0.02 s scaled by timeScale, with one FixedUpdate. In
			// Unity, deltaTime is the measured frame time and FixedUpdate may run zero or several
			// times a frame.
			Time.deltaTime = 0.02f * Time.timeScale;
			for (bool again = true; again;) {
				again = false;
				foreach (MonoBehaviour m in Scripts ()) {
					if (!m.started) {
						m.started = again = true;
						Send (m, "Start");
					}
				}
			}
			foreach (string message in Time.timeScale > 0 ? new [] { "FixedUpdate", "Update" } : new [] { "Update" }) {
				foreach (MonoBehaviour m in Scripts ()) {
					if (m.started) {
						Send (m, message);
					}
				}
			}
			var running = timers.ToArray ();
			timers.Clear ();
			foreach (var (wait, then) in running) {
				if (wait - Time.deltaTime > 0) {
					timers.Add ((wait - Time.deltaTime, then));
				} else {
					then ();
				}
			}
			Flush ();
			if (next < 0) {
				return false;
			}
			// Every object that DontDestroyOnLoad does not keep goes; the new scene's objects are
			// all built and wired before their scripts wake.
			int n = next;
			next = -1;
			foreach (GameObject g in all.ToArray ()) {
				if (!g.transform.parent && !g.kept) {
					Kill (g);
				}
			}
			Application.loadedLevel = n;
			int first = all.Count;
			building = true;
			SceneBuilder (n);
			building = false;
			foreach (GameObject g in all.GetRange (first, all.Count - first)) {
				if (g.activeInHierarchy) {
					foreach (Component c in g.comps.ToArray ()) {
						if (c is Behaviour b) {
							Enable (b);
						}
					}
				}
			}
			Flush ();
			return true;
		}

		// Runs frames for the given time; each frame is 0.02 s.
		public static void Run (float seconds) {
			for (int i = 0; i < Math.Round (seconds / 0.02f); i++) {
				Frame ();
			}
		}

		// The host says when two objects start touching; both get the message.
		public static void Touch (GameObject a, GameObject b, bool collision) {
			foreach (var (x, y) in new [] { (a, b), (b, a) }) {
				foreach (Component c in x.comps.ToArray ()) {
					if (c is MonoBehaviour && c) {
						Send (c, collision ? "OnCollisionEnter" : "OnTriggerEnter", collision ? new Collision () : (object)y.GetComponent<Collider> ());
					}
				}
			}
		}
	}
}
