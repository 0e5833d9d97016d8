// Stands in for NGUI's EventDelegate: a call kept in a list (button clicks, tween ends), either a
// method named on a MonoBehaviour (found by reflection when run) or a plain Action. Like a serialized
// field, Instantiate copies the target and method name (an Action is not copied).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;
	Action call;

	public EventDelegate() { }
	public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }
	public EventDelegate(Action call) { this.call = call; }

	public void Set(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
		call = null;
	}

	/// <summary>Makes the list hold only a call of methodName on target.</summary>
	public static EventDelegate Set(List<EventDelegate> list, MonoBehaviour target, string methodName)
	{
		EventDelegate d = new EventDelegate(target, methodName);
		list.Clear();
		list.Add(d);
		return d;
	}

	/// <summary>Runs the call. A named method that takes a GameObject gets sender.
	/// Does nothing when the target is gone; false when the target has no such method.</summary>
	public bool Execute(GameObject sender = null)
	{
		if (call != null) { call(); return true; }
		if (target == null || string.IsNullOrEmpty(methodName)) return false;
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DoNotWrapExceptions;
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			foreach (MethodInfo m in t.GetMethods(flags | BindingFlags.DeclaredOnly))
			{
				if (m.Name != methodName) continue;
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) { m.Invoke(target, flags, null, null, null); return true; }
				if (ps.Length == 1 && ps[0].ParameterType == typeof(GameObject)) { m.Invoke(target, flags, null, new object[] { sender }, null); return true; }
			}
		}
		Debug.LogError("EventDelegate: " + target.GetType().Name + " has no method " + methodName);
		return false;
	}

	/// <summary>Runs every call of the list (a copy, so calls may change the list).</summary>
	public static void Execute(List<EventDelegate> list, GameObject sender = null)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray())
			if (d != null) d.Execute(sender);
	}
}
