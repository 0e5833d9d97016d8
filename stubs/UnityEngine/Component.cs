// Stands in for the Unity engine (UnityEngine.Component, Behaviour, MonoBehaviour, coroutine types).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		// life-cycle state kept by Engine
		internal bool awoken, enabledState, started, startQueued, deferred;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public void SendMessage(string methodName) { go.SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }

		internal virtual bool EnabledFlag { get { return true; } }
		// built-in components react to their object turning on/off and to each frame
		internal virtual void EngineEnable() { }
		internal virtual void EngineTick() { }
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;
		internal override bool EnabledFlag { get { return enabledFlag; } }
		public bool enabled
		{
			get { return enabledFlag; }
			set { if (enabledFlag == value) return; enabledFlag = value; Engine.EnabledChanged(this); }
		}
	}

	/// <summary>
	/// Only StartCoroutine taking an IEnumerator is here; Unity's MonoBehaviour also has
	/// StopCoroutine, Invoke and StartCoroutine by method name.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal float waitUntil = -1f;
		internal Coroutine waitFor;
		internal int lastFrame;
	}

	/// <summary>
	/// Empty in this stub, unlike Unity's AsyncOperation, which reports isDone and progress.
	/// </summary>
	public class AsyncOperation : YieldInstruction { }
}
