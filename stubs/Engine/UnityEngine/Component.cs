// Stand-in for the engine's components and scripts: the parts of a game object, with the
// coroutine and delayed-call services that scripts use.
using System;
using System.Collections;

namespace UnityEngine
{
	/// <summary>
	/// Component lookups, tags and messages are passed on to the owning game object; enable
	/// changes, coroutines and delayed calls are handed to Runtime along with the calling
	/// behaviour.
	/// </summary>
	public class Component : Object
	{
		internal GameObject _gameObject;

		public GameObject gameObject { get { return _gameObject; } }

		public Transform transform { get { return _gameObject == null ? null : _gameObject.transform; } }

		public override string name { get { return _gameObject == null ? base.name : _gameObject.name; } set { if (_gameObject != null) _gameObject.name = value; } }

		public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }

		public T GetComponent<T>() where T : class { return _gameObject.GetComponent<T>(); }

		public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }

		public T GetComponentInChildren<T>() where T : class { return _gameObject.GetComponentInChildren<T>(); }

		public T[] GetComponentsInChildren<T>() where T : class { return _gameObject.GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class { return _gameObject.GetComponentsInChildren<T>(includeInactive); }

		public T[] GetComponents<T>() where T : class { return _gameObject.GetComponents<T>(); }

		public void SendMessage(string methodName, object value, SendMessageOptions options) { _gameObject.SendMessage(methodName, value, options); }

		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { _gameObject.BroadcastMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;
		internal bool _awoken, _onEnabled, _started;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				Runtime.OnEnabledChanged(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Runtime.StartCoroutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = Runtime.CallForEnumerator(this, methodName, value);
			if (routine == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started on " + name);
				return null;
			}
			return Runtime.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(string methodName) { Runtime.StopCoroutines(this, methodName, null); }

		public void StopCoroutine(IEnumerator routine) { Runtime.StopCoroutines(this, null, routine); }

		public void StopCoroutine(Coroutine routine) { if (routine != null) routine._stopped = true; }

		public void StopAllCoroutines() { Runtime.StopCoroutines(this, null, null); }

		public void Invoke(string methodName, float time) { Runtime.AddInvoke(this, methodName, time, -1f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate) { Runtime.AddInvoke(this, methodName, time, repeatRate); }

		public void CancelInvoke() { Runtime.CancelInvoke(this, null); }

		public void CancelInvoke(string methodName) { Runtime.CancelInvoke(this, methodName); }

		public bool IsInvoking(string methodName) { return Runtime.IsInvoking(this, methodName); }
	}
}
