// Stand-in for the Unity player's frame loop, scene loading, input, resources and physics: only the
// members that the game's scripts call, plus what the console player needs to drive them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The frame loop. Each frame calls Start once, then Update, on every MonoBehaviour of every
	/// active object in creation order; then destroyed objects go, then a requested scene loads.
	/// </summary>
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<GameObject> destroyed = new List<GameObject> ();
		internal static Dictionary<string, Object> resources = new Dictionary<string, Object> ();
		internal static string sceneName = "";
		internal static string pendingScene;
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();
		static bool pressed;
		static Vector3 pointer;

		/// <summary>
		/// A builder per scene name; a name with none loads an empty scene.
		/// </summary>
		public static Dictionary<string, Action> Scenes = new Dictionary<string, Action> ();
		public static Action<string> SceneLoaded;
		public static List<AudioClip> OneShots = new List<AudioClip> ();
		public static int FrameCount;

		public static IEnumerable<GameObject> Roots => objects.Where (go => go.transform.parent == null);

		public static void Reset ()
		{
			objects.Clear ();
			destroyed.Clear ();
			resources.Clear ();
			Scenes.Clear ();
			OneShots.Clear ();
			sceneName = "";
			pendingScene = null;
			SceneLoaded = null;
			FrameCount = 0;
			pressed = false;
			Input.held = false;
		}

		/// <summary>
		/// Registers an asset for Resources; a GameObject becomes a prefab, outside every scene.
		/// </summary>
		public static void AddResource (string path, Object asset)
		{
			resources [path] = asset;
			objects.Remove (asset as GameObject);
		}

		/// <summary>
		/// The mouse button goes down at a pixel (origin bottom left), seen from the next frame on.
		/// </summary>
		public static void Press (float x, float y)
		{
			pressed = true;
			pointer = new Vector3 (x, y, 0);
		}

		public static void Release ()
		{
			pressed = false;
		}

		public static void Frame ()
		{
			Input.down = pressed && !Input.held;
			Input.held = pressed;
			Input.mousePosition = pointer;
			List<MonoBehaviour> live = objects.Where (go => go.activeInHierarchy)
				.SelectMany (go => go.components.OfType<MonoBehaviour> ()).ToList ();
			foreach (MonoBehaviour b in live) {
				if (!b.started && b.gameObject.activeInHierarchy) {
					b.started = true;
					Call (b, "Start");
				}
			}
			foreach (MonoBehaviour b in live) {
				if (b.started && b.gameObject.activeInHierarchy) {
					Call (b, "Update");
				}
			}
			foreach (GameObject go in destroyed) {
				Remove (go);
			}
			destroyed.Clear ();
			FrameCount++;
			if (pendingScene != null) {
				Load (pendingScene);
			}
		}

		/// <summary>
		/// Destroys every root object not kept with DontDestroyOnLoad, then builds the scene.
		/// </summary>
		public static void Load (string name)
		{
			pendingScene = null;
			foreach (GameObject go in Roots.Where (go => !go.keep).ToList ()) {
				Remove (go);
			}
			sceneName = name;
			if (Scenes.TryGetValue (name, out Action build)) {
				build ();
			}
			SceneLoaded?.Invoke (name);
		}

		static void Remove (GameObject go)
		{
			foreach (Transform child in go.transform) {
				Remove (child.gameObject);
			}
			go.transform.parent = null;
			objects.Remove (go);
		}

		internal static void Call (Component c, string method)
		{
			(Type, string) key = (c.GetType (), method);
			if (!methods.TryGetValue (key, out MethodInfo m)) {
				m = methods [key] = key.Item1.GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			}
			m?.Invoke (c, null);
		}
	}

	public static class Input
	{
		internal static bool held;
		internal static bool down;

		public static Vector3 mousePosition { get; internal set; }

		public static bool GetMouseButtonDown (int button)
		{
			return button == 0 && down;
		}

		public static bool GetMouseButton (int button)
		{
			return button == 0 && held;
		}
	}

	/// <summary>
	/// Screen 270x480 pixels, camera at the origin, 100 pixels a world unit.
	/// </summary>
	public class Camera
	{
		public static Camera main { get; } = new Camera ();

		public Vector3 ScreenToWorldPoint (Vector3 position)
		{
			return new Vector3 ((position.x - 135) / 100f, (position.y - 240) / 100f, 0);
		}
	}

	/// <summary>
	/// A box of the given size around its object's position.
	/// </summary>
	public class Collider2D : Component
	{
		public Vector2 size = new Vector2 (1, 1);
	}

	public static class Physics2D
	{
		public static Collider2D OverlapPoint (Vector2 point)
		{
			foreach (GameObject go in Engine.objects.Where (o => o.activeInHierarchy)) {
				Collider2D c = go.GetComponent<Collider2D> ();
				Vector3 p = go.transform.position;
				if (c != null && Math.Abs (point.x - p.x) <= c.size.x / 2 && Math.Abs (point.y - p.y) <= c.size.y / 2) {
					return c;
				}
			}
			return null;
		}
	}

	public static class Resources
	{
		public static Object Load (string path)
		{
			return Engine.resources.GetValueOrDefault (path);
		}

		public static T[] LoadAll<T> (string path) where T : Object
		{
			return Engine.resources.Where (r => r.Key.StartsWith (path)).Select (r => r.Value).OfType<T> ().ToArray ();
		}
	}

	public static class Application
	{
		public static void LoadLevel (string name)
		{
			Engine.pendingScene = name;
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene ()
		{
			return new Scene { name = Engine.sceneName };
		}

		public static void LoadScene (string name)
		{
			Engine.pendingScene = name;
		}
	}
}
