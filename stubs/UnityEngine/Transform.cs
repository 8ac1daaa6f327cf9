// Stand-in for the Unity engine's Transform: a hierarchy of local position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		Transform _parent;
		readonly List<Transform> _children = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal List<Transform> Children() { return new List<Transform>(_children); }
		public IEnumerator GetEnumerator() { return Children().GetEnumerator(); }

		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 p = position; Quaternion r = rotation;
				if (_parent != null) _parent._children.Remove(this);
				_parent = value;
				if (_parent != null) _parent._children.Add(this);
				position = p; rotation = r;
			}
		}

		public Transform root { get { Transform t = this; while (t._parent != null) t = t._parent; return t; } }

		Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
			set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, l = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x != 0 ? l.x / s.x : 0, s.y != 0 ? l.y / s.y : 0, s.z != 0 ? l.z / s.z : 0);
		}

		public void Translate(Vector3 v) { Translate(v, Space.Self); }
		public void Translate(Vector3 v, Space space) { position = position + (space == Space.Self ? rotation * v : v); }

		public void LookAt(Vector3 target)
		{
			Vector3 d = target - position;
			if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d, Vector3.up);
		}
		public void LookAt(Transform target) { LookAt(target.position); }

		/// <summary>Unity 3.x overload: turns the object about an axis through its own position.</summary>
		public void RotateAround(Vector3 axis, float angleRadians)
		{
			rotation = Quaternion.AngleAxis(angleRadians * Mathf.Rad2Deg, axis) * rotation;
		}

		public Transform FindChild(string name)
		{
			foreach (Transform c in _children) if (c.gameObject.name == name) return c;
			return null;
		}
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/')) { t = t.FindChild(part); if (t == null) return null; }
			return t;
		}

		internal void SetParentRaw(Transform p) { _parent = p; p._children.Add(this); }
		internal void Detach() { if (_parent != null) _parent._children.Remove(this); _parent = null; }
	}
}
