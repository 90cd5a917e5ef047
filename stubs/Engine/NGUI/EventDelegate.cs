// Stand-in for NGUI's EventDelegate: a call kept in a list (a script and a method name, or a callback) that Execute runs.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	// What the editor stores: the script and the name of its method. A callback made from a
	// script's method is kept this way too, so a copied object calls its own copy.
	public MonoBehaviour target;
	public string methodName;

	// A callback with no script behind it (a lambda over other objects); not copied with the object.
	[NonSerialized]
	Callback _callback;

	public EventDelegate() { }

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public EventDelegate(Callback callback)
	{
		MonoBehaviour script = callback.Target as MonoBehaviour;
		if (script != null)
		{
			target = script;
			methodName = callback.Method.Name;
		}
		_callback = callback;
	}

	public bool Execute()
	{
		if (!ReferenceEquals(target, null))
		{
			// A script whose object was destroyed is not called.
			if (target == null) return false;
			if (_callback != null) _callback();
			else Runtime.CallByName(target, methodName, null);
			return true;
		}
		if (_callback == null) return false;
		_callback();
		return true;
	}

	// Runs each delegate of the list in order.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray())
			if (del != null) del.Execute();
	}

	// Replaces the list's contents with one call.
	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		list.Clear();
		EventDelegate del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		EventDelegate del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}

	public static void Add(List<EventDelegate> list, EventDelegate del)
	{
		if (!list.Contains(del)) list.Add(del);
	}
}
