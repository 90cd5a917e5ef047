// Stand-in for the engine's game object: a node of the object tree that holds components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal bool _activeSelf = true;
		// Set for prefab templates and pack contents: they take no part in the frame loop.
		internal bool _isAsset;
		// Set for the blank objects made where the editor would have set a reference.
		internal bool _isPlaceholder;
		internal string _scene;
		// Set by DontDestroyOnLoad: a scene loaded in place of the others keeps the tree holding it.
		internal bool _keepOnLoad;
		Transform _transform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			_transform = new Transform();
			_transform._gameObject = this;
			_components.Add(_transform);
			Runtime.OnCreated(this);
		}

		public Transform transform { get { return _transform; } }

		public GameObject gameObject { get { return this; } }

		public int layer { get; set; }

		public string tag { get; set; } = "Untagged";

		public bool activeSelf { get { return _activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = _transform; t != null; t = t._parent)
					if (!t._gameObject._activeSelf) return false;
				return !_isAsset;
			}
		}

		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			bool was = activeInHierarchy;
			_activeSelf = value;
			bool now = activeInHierarchy;
			if (was != now) Runtime.OnActiveChanged(this, now);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c._gameObject = this;
			_components.Add(c);
			Runtime.OnComponentAdded(c);
			return c;
		}

		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }

		public Component GetComponent(Type type)
		{
			foreach (Component c in _components)
				if (!c._destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponentInChildren<T>() where T : class { return GetComponentInChildren(typeof(T)) as T; }

		public Component GetComponentInChildren(Type type)
		{
			if (!activeInHierarchy && !_isAsset) return null;
			Component c = GetComponent(type);
			if (c != null) return c;
			foreach (Transform child in _transform._children)
			{
				if (!child._gameObject._activeSelf) continue;
				c = child._gameObject.GetComponentInChildren(type);
				if (c != null) return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : class { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class
		{
			List<T> list = new List<T>();
			Collect(typeof(T), includeInactive, list);
			return list.ToArray();
		}

		internal void Collect<T>(Type type, bool includeInactive, List<T> list) where T : class
		{
			if (!includeInactive && !_activeSelf) return;
			foreach (Component c in _components)
				if (!c._destroyed && type.IsInstanceOfType(c)) list.Add(c as T);
			foreach (Transform child in _transform._children)
				child._gameObject.Collect(type, includeInactive, list);
		}

		public T[] GetComponents<T>() where T : class
		{
			List<T> list = new List<T>();
			foreach (Component c in _components)
				if (!c._destroyed && c is T) list.Add(c as T);
			return list.ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in _components.ToArray())
				if (c is MonoBehaviour && !c._destroyed)
					received |= Runtime.CallByName(c, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}

		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			// Each object here gets the message with DontRequireReceiver, so passing
			// RequireReceiver never logs an error. Unity logs one when no object in the tree has
			// the method.
			SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
			foreach (Transform child in _transform._children.ToArray())
				child._gameObject.BroadcastMessage(methodName, value, options);
		}

		// Finds an active object by name, or by a path of names from a root.
		public static GameObject Find(string name) { return Runtime.Find(name); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
