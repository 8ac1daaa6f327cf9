// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour.
// Unity 3.x activity: a GameObject's scripts run while its own `active` flag is set. A prefab is
// a GameObject tree kept out of the running scene; Instantiate makes running copies of it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string _name;
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		/// <summary>
		/// Plain reference equality here; Unity's Equals goes through its null-aware comparison, so
		/// there a destroyed object equals null.
		/// </summary>
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		internal virtual Object CloneAsset() { Object o = (Object)MemberwiseClone(); return o; }

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, position, rotation); }

		/// <summary>Destroyed at the end of the current frame, as Unity does.</summary>
		public static void Destroy(Object o) { if (o) Engine.destroyQueue.Add(o); }
		public static void DestroyImmediate(Object o) { Engine.DestroyNow(o); }
		/// <summary>
		/// Does nothing in this stub; in Unity the object is kept when a new scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object o) { }

		public static Object FindObjectOfType(Type type) { return Engine.FindAll(type).FirstOrDefault(); }
		public static Object[] FindObjectsOfType(Type type) { return Engine.FindAll(type).ToArray(); }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isPrefab;
		bool _active = true;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			AddComponentInternal(new Transform());
			Engine.objects.Add(this);
		}

		/// <summary>A GameObject tree kept out of the running scene, to be copied by Instantiate.</summary>
		public static GameObject CreatePrefab(string name)
		{
			GameObject go = new GameObject(name);
			go.isPrefab = true;
			return go;
		}

		/// <summary>The first active object of the running scene with that name.</summary>
		public static GameObject Find(string name)
		{
			return Engine.objects.Find(go => go.name == name && go.active && go.inScene);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		/// <summary>True when the object's root is no prefab: only such objects run.</summary>
		public bool inScene { get { return !destroyed && !transform.root.gameObject.isPrefab; } }

		public bool active
		{
			get { return _active; }
			set
			{
				if (_active == value) return;
				_active = value;
				Engine.ActiveChanged(this);
			}
		}
		public bool activeSelf { get { return _active; } }
		internal void SetActiveRaw(bool value) { _active = value; }
		/// <summary>Unity 4's SetActive switches what lies under the object too; with each object's own
		/// flag here, that is its children's flags.</summary>
		public void SetActive(bool value) { SetActiveRecursively(value); }
		public void SetActiveRecursively(bool value)
		{
			active = value;
			foreach (Transform child in transform.Children()) child.gameObject.SetActiveRecursively(value);
		}

		public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			AddComponentInternal(c);
			Engine.ComponentAdded(c);
			return c;
		}
		internal void AddComponentInternal(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		public T GetComponent<T>() where T : class { return components.FirstOrDefault(c => c is T && !c.destroyed) as T; }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
		public T[] GetComponents<T>() where T : class { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }
		/// <summary>
		/// Searches inactive objects too, unlike Unity, which returns a component only from an
		/// active GameObject.
		/// </summary>
		public T GetComponentInChildren<T>() where T : class
		{
			T t = GetComponent<T>();
			if (t != null) return t;
			foreach (Transform child in transform.Children())
			{
				t = child.gameObject.GetComponentInChildren<T>();
				if (t != null) return t;
			}
			return null;
		}

		/// <summary>Calls the named method, private ones too, on every component of this object.</summary>
		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in components.ToArray())
				if (!c.destroyed) Messages.Call(c, methodName, value);
		}
	}

	public class Component : Object
	{
		internal bool awoken, started;
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Animation animation { get { return gameObject.animation; } }
		public Camera camera { get { return gameObject.camera; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentInChildren<T>(); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				Engine.EnabledChanged(this);
			}
		}
	}

	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
	/// <summary>
	/// The type is dropped here, so adding a component never adds the one it requires, as Unity
	/// does.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type t) { } }
	[AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string s) { } }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
}
