// Stand-in for the Unity 4 engine (UnityEngine), which is not rebuilt here: only the members that the game's scripts call,
// and a small driving side (Engine) for the example program. No physics, no rendering, no sound output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object obj) { return !ReferenceEquals(obj, null) && !obj.destroyed; }
		public static bool operator ==(Object a, Object b) { return (bool)a || (bool)b ? ReferenceEquals(a, b) : true; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		/// <summary>
		/// Destruction happens at once here and accepts only a GameObject. Unity delays it until
		/// after the current Update loop and also destroys a single component.
		/// </summary>
		public static void Destroy(Object obj) {
			GameObject gameObject = (GameObject)obj;
			gameObject.destroyed = true;
			foreach(Component component in gameObject.components)
				component.destroyed = true;
			Engine.scene.Remove(gameObject);
		}

		public static void DontDestroyOnLoad(Object target) { ((GameObject)target).kept = true; }

		// clones the whole object with its components; its Start runs in the next frame
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			Component source = (Component)original;
			GameObject clone = new GameObject(source.gameObject.name + "(Clone)");
			clone.components.Clear();
			foreach(Component component in source.gameObject.components) {
				Component copy = (Component)component.MemberwiseClone();
				copy.gameObject = clone;
				copy.started = false;
				clone.components.Add(copy);
				Engine.Added(copy);
			}
			clone.transform.position = position;
			return clone.components[source.gameObject.components.IndexOf(source)];
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool kept;

		public GameObject(string name) {
			this.name = name;
			Engine.scene.Add(this);
			AddComponent(typeof(Transform));
		}

		public bool activeSelf { get; private set; } = true;
		public Transform transform { get { return (Transform)components[0]; } }
		public Rigidbody rigidbody { get { return components.OfType<Rigidbody>().FirstOrDefault(); } }

		// sees active objects only
		public static GameObject Find(string name) { return Engine.scene.FirstOrDefault(g => g.activeSelf && g.name == name); }

		public void SetActive(bool value) { activeSelf = value; }

		public Component AddComponent(Type type) {
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			Engine.Added(component);
			return component;
		}

		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }

		// calls the method of that name on each component, with the value where it takes one; one that returns IEnumerator runs as a coroutine
		public void SendMessage(string methodName, object value = null) {
			// A message that no component answers is ignored here, unlike Unity, whose default
			// logs an error.
			foreach(Component component in components.ToList())
				Engine.Call(component, methodName, value);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		internal bool started;

		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public AudioSource audio { get { return gameObject.components.OfType<AudioSource>().FirstOrDefault(); } }
	}

	public class MonoBehaviour : Component {}

	public class Transform : Component {
		public Vector3 position;
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	public struct Quaternion {
		public Vector3 eulerAngles;
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	[Flags]
	public enum RigidbodyConstraints { FreezeRotationX = 1, FreezeRotationY = 2, FreezeAll = ~0 }

	public class Rigidbody : Component {
		public bool useGravity = true;
		public bool freezeRotation;
		public RigidbodyConstraints constraints;
		public float drag;
	}

	public class Collider : Component {}

	public class AudioClip : Object {}

	public class AudioSource : Component {
		private float level = 1;
		public bool loop;
		public AudioClip clip;
		/// <summary>
		/// Pitch starts at 0 in this stub, unlike Unity, where it starts at 1.
		/// </summary>
		public float pitch;
		public bool isPlaying { get; private set; }
		public float volume { get { return level; } set { level = Math.Clamp(value, 0f, 1f); } }

		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }
	}

	public class Camera : Component {
		public float orthographicSize = 1;

		/// <summary>
		/// This is the first Camera on an active object, unlike Unity, which looks for the camera
		/// tagged MainCamera.
		/// </summary>
		public static Camera main { get { return Engine.Behaviours().OfType<Camera>().FirstOrDefault(); } }

		// an orthographic camera looking along z; the point's z is its distance in front of the camera
		public Vector3 ScreenToWorldPoint(Vector3 position) {
			Vector3 eye = transform.position;
			return new Vector3(eye.x + (position.x / Screen.width * 2 - 1) * orthographicSize * Screen.width / Screen.height,
				eye.y + (position.y / Screen.height * 2 - 1) * orthographicSize, eye.z + position.z);
		}
	}

	public static class Mathf {
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0f, 1f); }
		public static float Ceil(float f) { return (float)Math.Ceiling(f); }
	}

	public static class Time {
		public static float deltaTime;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum KeyCode { Escape }

	// the example sets what the fingers, the pointer and the keys do in a frame
	public static class Input {
		public static Touch[] touches = new Touch[0];
		public static Vector3 mousePosition;
		public static List<KeyCode> keys = new List<KeyCode>();

		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
	}

	// the scripts lay the game out for 800 pixels high
	public static class Screen {
		/// <summary>
		/// These are fixed here, unlike Unity, where they give the real screen's size.
		/// </summary>
		public static int width = 480;
		public static int height = 800;
	}

	// kept in memory
	public static class PlayerPrefs {
		private static Dictionary<string, int> values = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue = 0) { int value; return values.TryGetValue(key, out value) ? value : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
	}

	public enum RuntimePlatform { Android }

	public static class Application {
		// the game's Android build
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		// takes effect at the end of the frame
		public static void LoadLevel(string name) { Engine.pending = name; }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	// the leaderboards, each keeping its best score
	public static class Social {
		public static Dictionary<string, long> leaderboards = new Dictionary<string, long>();

		public static void ReportScore(long score, string board, Action<bool> callback) {
			long best;
			if(!leaderboards.TryGetValue(board, out best) || score > best)
				leaderboards[board] = score;
			callback(true);
		}

		public static void ShowLeaderboardUI() {
			foreach(KeyValuePair<string, long> board in leaderboards)
				Console.WriteLine("leaderboard " + board.Key + ": " + board.Value);
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// the driving side: what the Unity player does, in its order
	public static class Engine {
		public static Dictionary<string, Action> levels = new Dictionary<string, Action>();
		public static List<GameObject> scene = new List<GameObject>();
		internal static string pending;
		private static List<Component> building;
		private static float time;
		private static List<Tuple<MonoBehaviour, IEnumerator, float>> routines = new List<Tuple<MonoBehaviour, IEnumerator, float>>();

		// a prefab is an asset, not a thing in the scene
		public static GameObject Prefab(string name) {
			GameObject prefab = new GameObject(name);
			scene.Remove(prefab);
			return prefab;
		}

		// outside a level build, Awake runs at once
		internal static void Added(Component component) {
			if(building != null)
				building.Add(component);
			else
				Call(component, "Awake");
		}

		internal static void Resume(MonoBehaviour owner, IEnumerator routine) {
			if(routine.MoveNext()) {
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				routines.Add(Tuple.Create(owner, routine, time + (wait == null ? 0 : wait.seconds)));
			}
		}

		// calls a script's method, private too, on a live and active object
		internal static void Call(Component component, string name, object value = null) {
			MethodInfo method = component.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(method == null || !(component is MonoBehaviour) || !component || !component.gameObject.activeSelf)
				return;
			object result = method.Invoke(component, method.GetParameters().Length == 1 ? new[] { value } : null);
			if(result is IEnumerator)
				Resume((MonoBehaviour)component, (IEnumerator)result);
		}

		internal static List<Component> Behaviours() { return scene.Where(g => g.activeSelf).SelectMany(g => g.components).ToList(); }

		// Start where due, the trigger's OnTriggerEnter (the physics' step), Update, coroutines, then a level load
		public static void Frame(float deltaTime, GameObject triggered = null) {
			Time.deltaTime = deltaTime;
			time += deltaTime;
			foreach(Component component in Behaviours().Where(c => !c.started)) {
				component.started = component.gameObject.activeSelf;
				Call(component, "Start");
			}
			if(triggered)
				triggered.SendMessage("OnTriggerEnter", null);
			foreach(Component component in Behaviours().Where(c => c.started))
				Call(component, "Update");
			foreach(Tuple<MonoBehaviour, IEnumerator, float> routine in routines.ToList()) {
				if(!routine.Item1 || routine.Item3 <= time) {
					routines.Remove(routine);
					if(routine.Item1)
						Resume(routine.Item1, routine.Item2);
				}
			}
			if(pending != null)
				Load();
		}

		// every object not kept is destroyed, the level's builder runs, then Awake on each new component
		static void Load() {
			string name = pending;
			pending = null;
			foreach(GameObject gameObject in scene.Where(g => !g.kept).ToList())
				Object.Destroy(gameObject);
			building = new List<Component>();
			levels[name]();
			List<Component> built = building;
			building = null;
			foreach(Component component in built)
				Call(component, "Awake");
		}
	}
}
