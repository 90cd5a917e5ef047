// Stand-in for the engine's object base: names, destroyed objects that compare equal to null, and
// the static create/destroy calls that the game makes.
using System;

namespace UnityEngine
{
	public class Object
	{
		static int _nextId = 1;
		string _name = "";
		int _id = _nextId++;
		internal bool _destroyed;

		public virtual string name { get { return _name; } set { _name = value ?? ""; } }

		internal Object Copy()
		{
			// A shallow copy: lists and nested objects stay shared with the original, unlike
			// Unity's copy of serialized fields.
			Object copy = (Object)MemberwiseClone();
			copy._id = _nextId++;
			copy.name = name + "(Clone)";
			return copy;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a._destroyed;
			bool bNull = ReferenceEquals(b, null) || b._destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o._destroyed; }

		public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && _destroyed); }

		public override int GetHashCode() { return _id; }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Runtime.Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t) { Runtime.Destroy(obj, t); }

		public static void DestroyImmediate(Object obj) { Runtime.DestroyNow(obj); }

		public static Object Instantiate(Object original) { return Runtime.Instantiate(original); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Runtime.Instantiate(original);
			GameObject go = copy as GameObject ?? (copy as Component).gameObject;
			go.transform.position = position;
			go.transform.rotation = rotation;
			return copy;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// Any object is marked here, even one under a parent; Unity accepts only root objects,
			// or components on them, and warns otherwise.
			if (go != null) go._keepOnLoad = true;
		}

		public static Object FindObjectOfType(Type type) { return Runtime.FindObjectOfType(type); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
}
