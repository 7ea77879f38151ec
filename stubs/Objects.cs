// Stand-in for the Unity engine's object model (UnityEngine): objects, game objects, components,
// transforms and behaviours, as the engine's scripting API has them; the player loop is in Engine.cs.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string _name;
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		internal Object CloneShallow() { return (Object)MemberwiseClone(); }

		public static Object Instantiate(Object original) { return Engine.Clone(original); }

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj) { Engine.destroyQueue.Add(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			while (go.transform.parent != null) go = go.transform.parent.gameObject;
			go.keep = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in Engine.objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is T) return (T)(Object)c;
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true, keep, prefab;

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool withTransform)
		{
			this.name = name;
			Engine.objects.Add(this);
			if (withTransform) AddComponent<Transform>();
		}

		public Transform transform { get; internal set; }
		public GameObject gameObject { get { return this; } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		/// <summary>An object that becomes active in hierarchy for the first time gets its Awake now.</summary>
		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if (!was && activeInHierarchy && !Engine.loading && !prefab) Engine.AwakeTree(this);
		}

		/// <summary>The first component assignable to T.</summary>
		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (c is T) return (T)c;
			return null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
				if (c is T) found.Add((T)c);
			return found.ToArray();
		}

		/// <summary>A RectTransform takes the place of the Transform, as on UI objects.</summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			Transform t = c as Transform;
			if (t != null)
			{
				if (transform != null)
				{
					components.Remove(transform);
					t.localPosition = transform.localPosition;
					t.SetParent(transform.parent);
					transform.SetParent(null);
				}
				transform = t;
			}
			components.Add(c);
			if (!Engine.loading && !prefab && activeInHierarchy) Engine.Awake(c);
			return c;
		}
	}

	public class Component : Object
	{
		internal bool awoken, started;

		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Transform : Component, IEnumerable
	{
		Transform _parent;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 localEulerAngles;

		public Transform parent { get { return _parent; } }

		/// <summary>World space: a child's position is its parent's plus its own.</summary>
		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}

		/// <summary>Keeps the world position, as the engine does by default.</summary>
		public void SetParent(Transform p)
		{
			Vector3 world = position;
			if (_parent != null) _parent.children.Remove(this);
			_parent = p;
			if (p != null) p.children.Add(this);
			position = world;
		}

		internal void SetParentKeepLocal(Transform p)
		{
			_parent = p;
			if (p != null) p.children.Add(this);
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	public sealed class RectTransform : Transform
	{
		public Rect rect = new Rect(0, 0, 100, 30);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>Runs the routine up to its first yield now, then once a frame after Update.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float wait;
	}

	[System.AttributeUsage(System.AttributeTargets.Field)]
	public sealed class SerializeField : System.Attribute { }

	[System.AttributeUsage(System.AttributeTargets.Field)]
	public sealed class HideInInspector : System.Attribute { }
}
