// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and transforms, with Unity's
// "fake null" for destroyed objects and the life cycle driven by Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool _destroyed;
		string _name = "";
		public virtual string name { get { return _name; } set { _name = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o._destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && _destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Engine.Destroy(obj); }
		/// <summary>
		/// Does nothing in this stub, whereas Unity keeps the target alive across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }
		public static Object Instantiate(Object original) { return Prefabs.Instantiate(original, null); }
		/// <summary>
		/// The rotation argument is ignored here; Unity applies it to the clone.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Prefabs.Instantiate(original, position); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Prefabs.Instantiate(original, null); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal bool _activeSelf = true;
		internal PrefabNode _prefab;
		Transform _transform;
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			_transform = new Transform();
			_transform._go = this;
			_components.Add(_transform);
			if (inScene) Engine.Register(this);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _activeSelf; } }
		public bool activeInHierarchy { get { return _activeSelf && !_destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			_activeSelf = value;
			// Only a change to active calls into Engine here; turning an object off sends no
			// OnDisable, which Unity sends to its enabled behaviours.
			if (!was && activeInHierarchy) Engine.Activate(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			c._go = this;
			_components.Add(c);
			Prefabs.SerializedDefaults(c);
			if (!Prefabs.building && activeInHierarchy) Engine.Awake(c);
			return c;
		}

		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
		public Component GetComponent(Type type)
		{
			foreach (Component c in _components) if (!c._destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() where T : class { return _components.Where(c => !c._destroyed).OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() where T : class { return GetComponentsInChildren<T>(false).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() where T : class { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class
		{
			List<T> all = new List<T>();
			foreach (GameObject go in transform.Subtree())
				if (includeInactive || go.activeInHierarchy) all.AddRange(go.GetComponents<T>());
			return all.ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			foreach (Component c in _components.ToArray())
				if (c is MonoBehaviour && !c._destroyed) received |= Engine.Call(c, methodName, value);
			if (!received) Debug.Log("SendMessage " + methodName + " has no receiver on " + name);
		}
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			// The options are ignored and a missing receiver is never reported, unlike Unity,
			// which logs an error under RequireReceiver.
			foreach (Component c in _components.ToArray())
				if (c is MonoBehaviour && !c._destroyed) Engine.Call(c, methodName, value);
		}

		public static GameObject Find(string name) { return Engine.Objects().FirstOrDefault(g => g.name == name && g.activeInHierarchy); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Component : Object
	{
		internal GameObject _go;
		public GameObject gameObject { get { return _go; } }
		public Transform transform { get { return _go.transform; } }
		public override string name { get { return _go.name; } set { _go.name = value; } }
		public string tag { get { return _go.tag; } set { _go.tag = value; } }
		public Animation animation { get { return _go.animation; } }
		public Renderer renderer { get { return _go.renderer; } }
		public Collider collider { get { return _go.collider; } }
		public AudioSource audio { get { return _go.audio; } }
		public Camera camera { get { return _go.camera; } }
		public T GetComponent<T>() where T : class { return _go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return _go.GetComponent(type); }
		public T[] GetComponents<T>() where T : class { return _go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : class { return _go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return _go.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class { return _go.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName) { _go.SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value) { _go.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled
		{
			get { return _enabled; }
			// Setting enabled only stores the flag here; Unity also calls OnEnable or OnDisable
			// when it changes on an active object.
			set { _enabled = value; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool _awoken, _started;

		public void Invoke(string methodName, float time) { Engine.AddTimer(this, methodName, time, -1); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddTimer(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.CancelTimers(this, null); }
		public void CancelInvoke(string methodName) { Engine.CancelTimers(this, methodName); }
		public bool IsInvoking(string methodName) { return Engine.HasTimer(this, methodName); }
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			// World position is the sum of local positions up the parents; unlike Unity, parent
			// rotation and scale play no part.
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}

		public Transform parent
		{
			get { return _parent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 world = position;
			bool wasActive = _go.activeInHierarchy;
			if (_parent != null) _parent._children.Remove(this);
			_parent = p;
			if (p != null) p._children.Add(this);
			if (worldPositionStays) position = world;
			if (!wasActive && _go.activeInHierarchy) Engine.Activate(_go);
		}

		public int childCount { get { return _children.Count; } }
		public Transform GetChild(int index) { return _children[index]; }
		public Transform Find(string n)
		{
			// Only direct children are matched here, by exact name; Unity's Find also takes a
			// slash-separated path to deeper descendants.
			foreach (Transform c in _children) if (c.name == n) return c;
			return null;
		}
		public IEnumerator GetEnumerator() { return _children.ToList().GetEnumerator(); }

		/// <summary>This object and all its descendants, depth first in file order.</summary>
		internal IEnumerable<GameObject> Subtree()
		{
			yield return _go;
			foreach (Transform c in _children.ToList())
				foreach (GameObject g in c.Subtree()) yield return g;
		}
	}
}
