// Short helpers for the scene builders: named objects under parents, components, labels, buttons named after
// the method they call, tweens whose end calls a method, popups and blank placeholder art.
using System;
using UnityEngine;

public static class SceneKit
{
	// A named object under parent (null: scene root); inactive when active is false.
	public static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		if (!active)
			go.SetActive(false);
		return go;
	}

	// A named object under parent holding a new T (set its fields after).
	public static T Obj<T>(string name, GameObject parent = null, bool active = true) where T : Component
	{
		return Obj(name, parent, active).AddComponent<T>();
	}

	public static T Add<T>(GameObject go) where T : Component
	{
		return go.AddComponent<T>();
	}

	public static UILabel Label(GameObject parent, string name, string text)
	{
		UILabel label = Obj<UILabel>(name, parent);
		label.text = text;
		return label;
	}

	// A label that shows Language's string at that address (LabelValue fills it in Start).
	public static UILabel Text(GameObject parent, string name, int address)
	{
		UILabel label = Label(parent, name, "");
		label.gameObject.AddComponent<LabelValue>().address = address;
		return label;
	}

	// A button (with its collider) whose click calls target's method; named after the method unless name is given.
	public static UIButton Button(GameObject parent, string name, MonoBehaviour target, string method)
	{
		GameObject go = Obj(name ?? method, parent);
		go.AddComponent<BoxCollider>();
		UIButton button = go.AddComponent<UIButton>();
		EventDelegate.Set(button.onClick, target, method);
		return button;
	}

	// A tween on go running for duration; its end calls onFinished. Not playing until enabled when play is false.
	public static T Tween<T>(GameObject go, float duration, Action onFinished = null, bool play = true) where T : UITweener
	{
		T tween = go.AddComponent<T>();
		tween.duration = duration;
		if (onFinished != null)
			tween.onFinished.Add(new EventDelegate(onFinished));
		if (!play)
			tween.enabled = false;
		return tween;
	}

	// A tween whose end calls target's method by name.
	public static T Tween<T>(GameObject go, float duration, MonoBehaviour target, string method, bool play = true) where T : UITweener
	{
		T tween = Tween<T>(go, duration, null, play);
		tween.onFinished.Add(new EventDelegate(target, method));
		return tween;
	}

	// A popup panel (the player's `show` lists an active one as open once it also holds the TweenScale PopupManager closes it by).
	public static UIPanel Popup(string name, GameObject parent = null, bool active = false)
	{
		return Obj<UIPanel>(name, parent, active);
	}

	// Missing art: a blank sprite placeholder.
	public static GameObject Art(string name, GameObject parent = null, bool active = true)
	{
		return Obj<UISprite>(name, parent, active).gameObject;
	}
}
