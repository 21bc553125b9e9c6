// Stand-in for the game engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform), old-style API as the scripts use it. Host.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Base of every engine object. A destroyed object compares equal to null, as in the engine.
	/// </summary>
	public class Object
	{
		public string name { get; set; }
		internal bool destroyed;

		public static void Destroy(Object obj) { Host.Destroy(obj); }
		public static void DestroyObject(Object obj) { Host.Destroy(obj); }
		/// <summary>
		/// Does nothing here. Unity keeps the object through scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		/// <summary>Deep copy of a GameObject's hierarchy (or of a component's object): the root is named "(Clone)".</summary>
		public static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = Host.Clone(source);
			return original is GameObject ? copy : copy.GetComponent(original.GetType());
		}

		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		/// <summary>
		/// Equals here is plain reference identity, so a destroyed object is not Equals(null). In
		/// Unity, Equals follows the same null rule as ==.
		/// </summary>
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public bool activeSelf { get; private set; }
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Host.roots.Add(transform);
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (ReferenceEquals(transform.parent, null) || transform.parent.gameObject.activeInHierarchy); }
		}

		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			if (activeInHierarchy) Host.Activate(component);
			return component;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }

		public void SetActive(bool value)
		{
			if (value == activeSelf) return;
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was != activeInHierarchy) Host.ActiveChanged(this, activeInHierarchy);
		}

		public static GameObject Find(string name)
		{
			foreach (Transform t in Host.AllTransforms())
			{
				if (!t.gameObject.activeInHierarchy) continue;
				if (name.Contains("/") ? ("/" + t.Path).EndsWith("/" + name) : t.name == name) return t.gameObject;
			}
			return null;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value)
		{
			// Inactive objects get the call here, and a method that no component has is skipped
			// silently. Unity sends nothing to inactive objects and by default logs an error when
			// nothing receives the message.
			foreach (Component c in components.ToList()) Host.Send(c, methodName, value == null ? new object[0] : new[] { value });
		}
		public void BroadcastMessage(string methodName)
		{
			SendMessage(methodName);
			foreach (Transform child in transform.children.ToList()) child.gameObject.BroadcastMessage(methodName);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public new string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
	}

	public class Behaviour : Component
	{
		private bool isEnabled = true;
		internal bool awoken, started;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (value == isEnabled) return;
				isEnabled = value;
				if (gameObject != null && gameObject.activeInHierarchy && awoken) Host.Send(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
		public void StopAllCoroutines() { Host.coroutines.RemoveAll(c => c.Owner == this); }
		public void Invoke(string methodName, float time) { Host.invokes.Add(new Host.Invocation(this, methodName, Time.time + time, -1f)); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Host.invokes.Add(new Host.Invocation(this, methodName, Time.time + time, repeatRate)); }
		public void CancelInvoke(string methodName) { Host.invokes.RemoveAll(i => i.Owner == this && i.Method == methodName); }
		public bool IsInvoking(string methodName) { return Host.invokes.Any(i => i.Owner == this && i.Method == methodName); }
	}

	/// <summary>What StartCoroutine answers; nothing is read from it.</summary>
	public class Coroutine { }

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				bool was = gameObject.activeInHierarchy;
				if (!ReferenceEquals(parentTransform, null)) parentTransform.children.Remove(this); else Host.roots.Remove(this);
				parentTransform = value;
				if (!ReferenceEquals(value, null)) value.children.Add(this); else Host.roots.Add(this);
				if (was != gameObject.activeInHierarchy) Host.ActiveChanged(gameObject, !was);
			}
		}

		public void SetParent(Transform newParent) { parent = newParent; }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		internal string Path { get { return ReferenceEquals(parentTransform, null) ? name : parentTransform.Path + "/" + name; } }

		/// <summary>Relative path of child names; inactive children are found too.</summary>
		public Transform FindChild(string path)
		{
			Transform current = this;
			foreach (string part in path.Split('/'))
			{
				current = current.children.FirstOrDefault(c => c.name == part);
				if (current == null) return null;
			}
			return current;
		}

		internal IEnumerable<Transform> SelfAndDescendants()
		{
			yield return this;
			foreach (Transform child in children.ToList())
				foreach (Transform t in child.SelfAndDescendants()) yield return t;
		}
	}
}
