// Stand-in for the Unity engine's objects, components and transforms: only the members that the
// game's scripts call, plain but working, so that the console player can run them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; }

		/// <summary>
		/// Copies a prefab: its tag, transform and components, as a new root object.
		/// </summary>
		public static T Instantiate<T> (T original) where T : Object
		{
			GameObject source = original as GameObject;
			GameObject copy = new GameObject (source.name + "(Clone)");
			copy.tag = source.tag;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components.Skip (1)) {
				copy.Add ((Component)c.MemberwiseClone ());
			}
			return copy as T;
		}

		/// <summary>
		/// Takes effect at the end of the frame.
		/// </summary>
		public static void Destroy (Object obj)
		{
			// Only GameObjects can be destroyed here; Unity also destroys a single component,
			// where this cast throws.
			Engine.destroyed.Add ((GameObject)obj);
		}

		public static void DontDestroyOnLoad (Object target)
		{
			((GameObject)target).keep = true;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();
		internal bool keep;
		bool active = true;

		public string tag { get; set; } = "Untagged";
		public Transform transform { get; }
		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject (string name)
		{
			this.name = name;
			transform = Add (new Transform ());
			Engine.objects.Add (this);
		}

		public void SetActive (bool value)
		{
			active = value;
		}

		/// <summary>
		/// Finds active objects only.
		/// </summary>
		public static GameObject Find (string name)
		{
			return Engine.objects.Find (go => go.name == name && go.activeInHierarchy);
		}

		public T GetComponent<T> ()
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T AddComponent<T> () where T : Component, new ()
		{
			return Add (new T ());
		}

		internal T Add<T> (T c) where T : Component
		{
			c.gameObject = this;
			components.Add (c);
			Engine.Call (c, "Awake");
			return c;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;
	}

	/// <summary>
	/// World position = parent's position + parent's scale times local position.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		Transform parentT;
		internal List<Transform> children = new List<Transform> ();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = new Vector3 (1, 1, 1);
		public int childCount => children.Count;

		public Transform parent {
			get { return parentT; }
			// This keeps the local position, so the world position moves with the new parent;
			// Unity's parent setter keeps the world position instead.
			set {
				parentT?.children.Remove (this);
				parentT = value;
				parentT?.children.Add (this);
			}
		}

		public Vector3 position {
			get {
				if (parentT == null) {
					return localPosition;
				}
				Vector3 p = parentT.position, s = parentT.localScale, l = localPosition;
				// Only the parent's own scale applies to the offset, whereas Unity also applies
				// the scale and rotation of every ancestor.
				return new Vector3 (p.x + s.x * l.x, p.y + s.y * l.y, p.z + s.z * l.z);
			}
			set {
				if (parentT == null) {
					localPosition = value;
					return;
				}
				Vector3 p = parentT.position, s = parentT.localScale;
				localPosition = new Vector3 ((value.x - p.x) / s.x, (value.y - p.y) / s.y, (value.z - p.z) / s.z);
			}
		}

		public Transform GetChild (int index)
		{
			return children [index];
		}

		public IEnumerator GetEnumerator ()
		{
			return children.ToList ().GetEnumerator ();
		}
	}
}
