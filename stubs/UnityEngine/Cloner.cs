// Stand-in for the Unity engine's Instantiate: copies a GameObject tree with its components;
// references that point inside the copied tree (fields, arrays) are pointed at the copies. Game
// scripts' public and [SerializeField] fields are copied, as Unity serializes them; the engine's
// own components are copied whole.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Cloner
	{
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			Component comp = original as Component;
			GameObject go = comp != null ? comp.gameObject : original as GameObject;
			if (go == null) return original.CloneAsset();

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(go, map);
			copy.name = go.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			Engine.Instantiated(copy);
			return comp != null ? (Object)map[comp] : copy;
		}

		static GameObject CopyTree(GameObject go, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(go.name);
			copy.SetActiveRaw(go.activeSelf);
			map[go] = copy;
			map[go.transform] = copy.transform;
			copy.transform.localPosition = go.transform.localPosition;
			copy.transform.localRotation = go.transform.localRotation;
			copy.transform.localScale = go.transform.localScale;
			foreach (Component c in go.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType());
				copy.AddComponentInternal(cc);
				map[c] = cc;
			}
			foreach (Transform child in go.transform.Children())
				CopyTree(child.gameObject, map).transform.SetParentRaw(copy.transform);
			return copy;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			bool engineType = from.GetType().Assembly == typeof(Cloner).Assembly;
			for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (!engineType && t.Assembly != typeof(Cloner).Assembly && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					f.SetValue(to, Map(f.GetValue(from), map));
				}
		}

		static object Map(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			object mapped;
			if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
			Type type = v.GetType();
			if (v is Array)
			{
				Array a = (Array)v, b = Array.CreateInstance(type.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) b.SetValue(Map(a.GetValue(i), map), i);
				return b;
			}
			// A List or any other class instance that is not an array or an engine Object comes
			// back as it is, so the copy shares it with the original, unlike Unity, which gives
			// the clone its own copy of serialized lists and serializable classes.
			return v;
		}
	}
}
