// Stand-in for the engine's bridge to Java on a phone: there is no phone here, so each call is
// recorded, and calls that return a Java object return a new recorded one.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		// Every call made through the bridge, as "class.method".
		public static readonly List<string> calls = new List<string>();

		protected readonly string _className;

		public AndroidJavaObject(string className) { _className = className; }

		protected T Record<T>(string method)
		{
			calls.Add(_className + "." + method);
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(_className + "." + method);
			if (typeof(T) == typeof(string)) return (T)(object)"";
			return default(T);
		}

		public void Call(string methodName, params object[] args) { Record<object>(methodName); }

		public T Call<T>(string methodName, params object[] args) { return Record<T>(methodName); }

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }

		public void CallStatic(string methodName, params object[] args) { Record<object>(methodName); }

		public T CallStatic<T>(string methodName, params object[] args) { return Record<T>(methodName); }

		public T GetStatic<T>(string fieldName) { return Record<T>(fieldName); }
	}
}
