// Stand-in for the Unity engine's player loop: the scene's objects, messages sent by name
// through reflection (Awake, OnEnable, Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy),
// Invoke timers, coroutines and end-of-frame destruction. One frame lasts 1/30 s.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// Time moves only when Frame runs, by this step, which stays as it is unless code sets it,
		/// unlike Unity, where deltaTime is measured from the real time between frames.
		/// </summary>
		public static float deltaTime = 1f / 30f;
		public static float time;
		public static int frameCount;
	}

	public static class Engine
	{
		internal class Invocation { public MonoBehaviour owner; public string methodName; public float time; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Object> destroyQueue = new List<Object>();

		/// <summary>While the scene is being built no message runs; EndLoad wakes the scene.</summary>
		public static bool loading;

		/// <summary>Messages that threw, kept so that a caller can tell a clean run.</summary>
		public static readonly List<Exception> errors = new List<Exception>();

		public static void BeginLoad() { loading = true; }

		public static void EndLoad()
		{
			loading = false;
			foreach (GameObject go in objects.ToArray())
				if (go.active && go.inScene) Wake(go);
		}

		/// <summary>Destroys every object and clears timers, so that a new scene can be built.</summary>
		public static void Unload()
		{
			foreach (GameObject go in objects.ToArray()) if (!go.destroyed) DestroyNow(go);
			objects.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); errors.Clear();
			Time.time = 0; Time.frameCount = 0;
			Input.Clear();
		}

		internal static IEnumerable<Component> FindAll(Type type)
		{
			foreach (GameObject go in objects.ToArray())
				if (go.active && go.inScene)
					foreach (Component c in go.components.ToArray())
						if (type.IsInstanceOfType(c) && !c.destroyed) yield return c;
		}

		static void Wake(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c.destroyed || !go.active) continue;
				if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
				Behaviour b = c as Behaviour;
				if (b != null && b.enabled && !c.destroyed && go.active) Send(c, "OnEnable");
			}
		}

		internal static void ComponentAdded(Component c)
		{
			GameObject go = c.gameObject;
			if (loading || !go.active || !go.inScene) return;
			c.awoken = true;
			Send(c, "Awake");
			Behaviour b = c as Behaviour;
			if (b != null && b.enabled && !c.destroyed) Send(c, "OnEnable");
		}

		internal static void ActiveChanged(GameObject go)
		{
			if (loading || !go.inScene) return;
			if (go.active) { Wake(go); return; }
			foreach (Component c in go.components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b != null && b.enabled && c.awoken) Send(c, "OnDisable");
			}
			foreach (Coroutine co in coroutines) if (co.owner.gameObject == go) co.done = true;
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (loading || !b.gameObject.active || !b.gameObject.inScene || !b.awoken) return;
			Send(b, b.enabled ? "OnEnable" : "OnDisable");
		}

		internal static object Send(Component c, string message) { return Messages.Call(c, message, null); }

		/// <summary>Copies of a prefab wake at once, after their fields have been copied.</summary>
		internal static void Instantiated(GameObject root)
		{
			if (loading || !root.inScene) return;
			WakeTree(root);
		}

		static void WakeTree(GameObject go)
		{
			if (go.active) Wake(go);
			foreach (Transform child in go.transform.Children()) WakeTree(child.gameObject);
		}

		internal static void DestroyNow(Object o)
		{
			if (!o) return;
			GameObject go = o as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.Children()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyComponent(c);
				go.transform.Detach();
				go.destroyed = true;
				objects.Remove(go);
				return;
			}
			Component comp = o as Component;
			if (comp != null) { DestroyComponent(comp); comp.gameObject.components.Remove(comp); return; }
			o.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			Behaviour b = c as Behaviour;
			if (c.awoken && b != null && b.enabled && c.gameObject.active && c.gameObject.inScene) Send(c, "OnDisable");
			if (c.awoken) Send(c, "OnDestroy");
			c.destroyed = true;
			invokes.RemoveAll(i => i.owner == c);
			foreach (Coroutine co in coroutines) if (co.owner == c) co.done = true;
		}

		static List<MonoBehaviour> Running()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				if (go.active && go.inScene)
					foreach (Component c in go.components)
					{
						MonoBehaviour m = c as MonoBehaviour;
						if (m != null && m.enabled && m.awoken && !m.destroyed) list.Add(m);
					}
			return list;
		}

		static void Each(List<MonoBehaviour> list, string message)
		{
			foreach (MonoBehaviour m in list)
				if (m.started && !m.destroyed && m.enabled && m.gameObject.active) Send(m, message);
		}

		/// <summary>One frame of the player loop.</summary>
		public static void Frame()
		{
			Time.frameCount++;
			Time.time += Time.deltaTime;

			List<MonoBehaviour> running = Running();
			foreach (MonoBehaviour m in running)
				if (!m.started && !m.destroyed && m.enabled && m.gameObject.active) { m.started = true; Send(m, "Start"); }
			Each(running, "Update");

			foreach (Invocation inv in invokes.Where(i => i.time <= Time.time + 1e-4f).ToList())
			{
				if (!invokes.Remove(inv) || inv.owner.destroyed) continue;
				Messages.Call(inv.owner, inv.methodName, null);
			}

			foreach (Coroutine co in coroutines.ToArray())
				if (!co.done && !co.atEndOfFrame && co.resumeFrame <= Time.frameCount && co.resumeTime <= Time.time + 1e-4f)
					Resume(co);

			Each(Running(), "LateUpdate");
			GUI.labels.Clear();
			Each(Running(), "OnGUI");

			foreach (Coroutine co in coroutines.ToArray())
				if (!co.done && co.atEndOfFrame) Resume(co);
			coroutines.RemoveAll(co => co.done);

			foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
			destroyQueue.Clear();
			Input.EndFrame();
		}

		static void Resume(Coroutine co)
		{
			try { co.Step(); }
			catch (Exception e) { co.done = true; Report(co.owner, e); }
		}

		internal static void Report(Component c, Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			errors.Add(e);
			Debug.LogError(c.GetType().Name + " on " + c.name + ": " + e);
		}
	}

	/// <summary>Calls a method by name through reflection, private ones too, as Unity's messages do.</summary>
	public static class Messages
	{
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> cache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		static MethodInfo Find(Type type, string name)
		{
			Dictionary<string, MethodInfo> byName;
			if (!cache.TryGetValue(type, out byName)) cache[type] = byName = new Dictionary<string, MethodInfo>();
			MethodInfo m;
			if (byName.TryGetValue(name, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			return byName[name] = m;
		}

		public static bool Has(Component c, string name) { return Find(c.GetType(), name) != null; }

		public static object Call(Component c, string name, object value)
		{
			MethodInfo m = Find(c.GetType(), name);
			if (m == null) return null;
			try
			{
				return m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { value });
			}
			catch (Exception e) { Engine.Report(c, e); return null; }
		}
	}
}
