// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform, Behaviour,
// MonoBehaviour, and the scene and lifecycle that the engine runs them in (World).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string _name = "";
		internal bool _destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		/// <summary>A destroyed object compares equal to null, as in Unity.</summary>
		public static bool operator ==(Object a, Object b)
		{
			bool deadA = (object)a == null || a._destroyed, deadB = (object)b == null || b._destroyed;
			return deadA || deadB ? deadA && deadB : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static void Destroy(Object obj, float t = 0) { World.Destroy(obj, t); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return World.Instantiate((GameObject)original, position, rotation);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal bool _active = true, _inScene;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transform = (Transform)AddComponent(typeof(Transform));
			World.Add(this);
			foreach (Type t in components)
				AddComponent(t);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _active; } }
		public bool activeInHierarchy { get { return _active && (transform._parent == null || transform._parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (value == _active)
				return;
			bool was = activeInHierarchy;
			_active = value;
			if (!_inScene || World._hold > 0)
				return;
			if (!was && activeInHierarchy)
				World.Wake(this);
			else if (was && !activeInHierarchy)
				World.Sleep(this);
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			_components.Add(c);
			if (_inScene && World._hold == 0 && activeInHierarchy)
				c.Wake();
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public T GetComponent<T>() { return _components.OfType<T>().FirstOrDefault(); }
		public Component GetComponent(Type type) { return _components.FirstOrDefault(type.IsInstanceOfType); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return World.Tree(this, true).SelectMany(g => g._components.OfType<T>()).ToArray(); }

		/// <summary>
		/// A message that no component handles is dropped silently here. With Unity's default
		/// option, such a message logs an error.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			if (!activeInHierarchy)
				return;
			foreach (MonoBehaviour m in _components.OfType<MonoBehaviour>().ToList())
				m.Call(methodName, value);
		}
		public void BroadcastMessage(string methodName, object value = null)
		{
			foreach (GameObject g in World.Tree(this, true).ToList())
				g.SendMessage(methodName, value);
		}

		/// <summary>
		/// Only a whole name matches here. Unity's Find also accepts a path with slashes.
		/// </summary>
		public static GameObject Find(string name) { return World.Scene(true).FirstOrDefault(g => g.name == name); }
		public static GameObject FindGameObjectWithTag(string tag) { return World.Scene(true).FirstOrDefault(g => g.tag == tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return World.Scene(true).Where(g => g.tag == tag).ToArray(); }
	}

	public class Component : Object
	{
		internal bool _awake, _live;

		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public void BroadcastMessage(string methodName, object value = null) { gameObject.BroadcastMessage(methodName, value); }

		internal virtual bool Enabled { get { return true; } }

		/// <summary>Awake once, then OnEnable when enabled, while the object stays active.</summary>
		internal void Wake()
		{
			if (!_awake)
			{
				_awake = true;
				Call("Awake");
			}
			if (Enabled && !_live && !_destroyed && gameObject.activeInHierarchy)
			{
				_live = true;
				Call("OnEnable");
				OnLive();
			}
		}
		internal void Sleep()
		{
			if (!_live)
				return;
			_live = false;
			Call("OnDisable");
		}
		internal virtual void OnLive() { }
		internal virtual void Call(string method, object value = null) { }

		/// <summary>A copy of this component's values for a clone of its object.</summary>
		internal virtual Component Clone(GameObject to)
		{
			Component c = (Component)MemberwiseClone();
			c.gameObject = to;
			c._awake = c._live = false;
			return c;
		}
	}

	public sealed class Transform : Component
	{
		internal Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal Transform() { }

		public Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }
		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}
		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.position + _parent.rotation * Vector3.Scale(_parent.lossyScale, localPosition); }
			set
			{
				if (_parent == null)
				{
					localPosition = value;
					return;
				}
				Vector3 s = _parent.lossyScale, p = Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
				localPosition = new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
			}
		}
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public int childCount { get { return _children.Count; } }
		public Transform GetChild(int index) { return _children[index]; }
		public Transform root { get { return _parent == null ? this : _parent.root; } }

		/// <summary>Reparents and keeps the world position and rotation.</summary>
		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				World.Detach(gameObject);
				_parent = value;
				if (value != null)
					value._children.Add(this);
				else if (gameObject._inScene)
					World._roots.Add(gameObject);
				position = p;
				rotation = r;
			}
		}
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;
		internal override bool Enabled { get { return _enabled; } }

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (value == _enabled)
					return;
				_enabled = value;
				if (!gameObject._inScene || World._hold > 0 || !gameObject.activeInHierarchy)
					return;
				if (value)
					Wake();
				else
					Sleep();
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		static readonly Dictionary<(Type, string), MethodInfo[]> _methods = new Dictionary<(Type, string), MethodInfo[]>();
		internal bool _started;

		public static void print(object message) { Console.WriteLine(message); }
		public void Invoke(string methodName, float time) { World._invokes.Add((this, methodName, World._time + time)); }

		MethodInfo[] Methods(string method)
		{
			MethodInfo[] found;
			if (!_methods.TryGetValue((GetType(), method), out found))
			{
				found = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.Where(m => m.Name == method && m.GetParameters().Length <= 1).ToArray();
				_methods[(GetType(), method)] = found;
			}
			return found;
		}

		/// <summary>Calls a method by name, with the value where it takes one; an exception is printed, as Unity's player does.</summary>
		internal override void Call(string method, object value = null)
		{
			foreach (MethodInfo m in Methods(method))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && (value == null || !ps[0].ParameterType.IsInstanceOfType(value)))
					continue;
				World.Guard(() => m.Invoke(this, ps.Length == 0 ? null : new[] { value }));
				return;
			}
		}

		internal override Component Clone(GameObject to)
		{
			MonoBehaviour c = (MonoBehaviour)Activator.CreateInstance(GetType());
			c.gameObject = to;
			c._enabled = _enabled;
			// Only public fields are copied, and arrays and lists stay shared with the original.
			// Unity's Instantiate also copies private fields marked SerializeField and gives the
			// clone its own collections.
			foreach (FieldInfo f in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
				f.SetValue(c, f.GetValue(this));
			return c;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is ignored, so adding a script adds nothing else here. Unity adds the required
		/// component.
		/// </summary>
		public RequireComponent(Type type) { }
	}

	/// <summary>The loaded scene, its timers and the lifecycle calls, as the engine keeps them.</summary>
	internal static class World
	{
		internal static readonly List<GameObject> _roots = new List<GameObject>();
		internal static readonly List<(MonoBehaviour target, string method, double at)> _invokes = new List<(MonoBehaviour, string, double)>();
		internal static readonly List<(Object target, double at)> _doomed = new List<(Object, double)>();
		internal static int _hold;
		internal static bool _prefab;
		internal static double _time;

		internal static void Add(GameObject g)
		{
			if (_prefab)
				return;
			g._inScene = true;
			_roots.Add(g);
		}
		internal static void Detach(GameObject g)
		{
			Transform p = g.transform._parent;
			if (p != null)
				p._children.Remove(g.transform);
			else
				_roots.Remove(g);
			g.transform._parent = null;
		}

		/// <summary>The object and its children, depth first; with activeOnly, inactive branches are left out.</summary>
		internal static IEnumerable<GameObject> Tree(GameObject g, bool activeOnly)
		{
			if (activeOnly && !g.activeInHierarchy)
				yield break;
			yield return g;
			foreach (Transform c in g.transform._children.ToList())
				foreach (GameObject d in Tree(c.gameObject, activeOnly))
					yield return d;
		}
		internal static IEnumerable<GameObject> Scene(bool activeOnly) { return _roots.ToList().SelectMany(r => Tree(r, activeOnly)); }
		internal static IEnumerable<T> Live<T>() where T : Component
		{
			return Scene(true).SelectMany(g => g._components.OfType<T>()).Where(c => c.Enabled).ToList();
		}

		internal static void Wake(GameObject g)
		{
			foreach (GameObject d in Tree(g, true).ToList())
				foreach (Component c in d._components.ToList())
					if (d.activeInHierarchy)
						c.Wake();
		}
		internal static void Sleep(GameObject g)
		{
			foreach (GameObject d in Tree(g, false).ToList())
				foreach (Component c in d._components)
					c.Sleep();
		}

		internal static void Guard(Action call)
		{
			try
			{
				call();
			}
			catch (Exception e)
			{
				Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
				Console.WriteLine("Exception: " + inner.GetType().Name + ": " + inner.Message + "\n" + inner.StackTrace);
			}
		}

		internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			_hold++;
			GameObject clone = Copy(original, null);
			clone.name = original.name + "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			_hold--;
			if (clone.activeInHierarchy && clone._inScene)
				Wake(clone);
			return clone;
		}
		static GameObject Copy(GameObject original, Transform parent)
		{
			GameObject g = new GameObject(original.name);
			g.tag = original.tag;
			g.layer = original.layer;
			g._active = original._active;
			if (parent != null)
				g.transform.parent = parent;
			Transform from = original.transform;
			g.transform.localPosition = from.localPosition;
			g.transform.localRotation = from.localRotation;
			g.transform.localScale = from.localScale;
			foreach (Component c in original._components.Where(c => !(c is Transform)))
				g._components.Add(c.Clone(g));
			foreach (Transform child in from._children)
				Copy(child.gameObject, g.transform);
			return g;
		}

		internal static void Destroy(Object target, float delay)
		{
			if (target != null)
				_doomed.Add((target, delay > 0 ? _time + delay : -1));
		}
		/// <summary>Destroys what is due: OnDisable and OnDestroy, then the object leaves the scene.</summary>
		internal static void DestroyDue()
		{
			List<(Object target, double at)> due = _doomed.Where(d => d.at <= _time).ToList();
			_doomed.RemoveAll(due.Contains);
			foreach ((Object target, double at) in due)
				DestroyNow(target);
		}
		internal static void DestroyNow(Object target)
		{
			if (target == null)
				return;
			GameObject g = target as GameObject;
			if (g == null)
			{
				Component c = (Component)target;
				c.Sleep();
				if (c._awake)
					c.Call("OnDestroy");
				c._destroyed = true;
				c.gameObject._components.Remove(c);
				return;
			}
			if (g.activeInHierarchy)
				Sleep(g);
			foreach (GameObject d in Tree(g, false).ToList())
			{
				foreach (Component c in d._components.Where(c => c._awake))
					c.Call("OnDestroy");
				foreach (Component c in d._components)
					c._destroyed = true;
				d._destroyed = true;
			}
			Detach(g);
		}
	}
}
