// Stands in for NGUI's tweens (UITweener, TweenAlpha, TweenPosition, TweenScale, TweenColor): while
// enabled, a tween waits its delay, then moves its value from `from` to `to` over its duration and
// applies it each frame; at the end it disables itself and runs onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, BounceIn }

	public Method method = Method.Linear;
	public AnimationCurve animationCurve;
	public float delay;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float elapsed;
	float factor;

	/// <summary>How far the tween has run, 0 (start, also during the delay) to 1 (end).</summary>
	public float tweenFactor { get { return factor; } }

	public void Play() { enabled = true; }

	/// <summary>Back to the start: the delay counts again and the start value is applied.</summary>
	public void ResetToBeginning()
	{
		elapsed = 0f;
		factor = 0f;
		Sample(0f);
	}

	void Update()
	{
		elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (elapsed < delay) return;
		factor = duration > 0f ? Mathf.Min(1f, (elapsed - delay) / duration) : 1f;
		Sample(factor);
		if (factor < 1f) return;
		enabled = false;
		EventDelegate.Execute(onFinished);
	}

	void Sample(float f)
	{
		float v = method == Method.BounceIn ? BounceIn(f) : f;
		if (animationCurve != null && animationCurve.keys != null && animationCurve.keys.Length > 0) v = Evaluate(animationCurve.keys, v);
		OnUpdate(v);
	}

	/// <summary>Applies the value at v (0 = from, 1 = to).</summary>
	protected abstract void OnUpdate(float v);

	// Bounces at the start, like a ball dropped in reverse; ends exactly at 1.
	static float BounceIn(float f)
	{
		float x = 1f - f, y;
		if (x < 1f / 2.75f) y = 7.5625f * x * x;
		else if (x < 2f / 2.75f) { x -= 1.5f / 2.75f; y = 7.5625f * x * x + 0.75f; }
		else if (x < 2.5f / 2.75f) { x -= 2.25f / 2.75f; y = 7.5625f * x * x + 0.9375f; }
		else { x -= 2.625f / 2.75f; y = 7.5625f * x * x + 0.984375f; }
		return 1f - y;
	}

	// Cubic Hermite curve through the keys, with their tangents; flat outside them.
	static float Evaluate(Keyframe[] keys, float t)
	{
		if (t <= keys[0].time) return keys[0].value;
		for (int i = 0; i + 1 < keys.Length; i++)
		{
			Keyframe a = keys[i], b = keys[i + 1];
			if (t > b.time) continue;
			float dt = b.time - a.time;
			if (dt <= 0f) return b.value;
			float s = (t - a.time) / dt, s2 = s * s, s3 = s2 * s;
			return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * dt * a.outTangent
				+ (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * dt * b.inTangent;
		}
		return keys[keys.Length - 1].value;
	}
}

/// <summary>Fades the UIRect (widget or panel) on its object.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;
	float value = 1f;

	public float alpha { get { return value; } }

	protected override void OnUpdate(float v)
	{
		value = from + (to - from) * v;
		UIRect rect = GetComponent<UIRect>();
		if (rect != null) rect.alpha = value;
	}
}

/// <summary>Moves its transform's localPosition. `original` is this project's addition: the home
/// position the game's AnimationMaker moves back to (taken from the transform when the tween wakes if unset).</summary>
public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
	public Vector3 original;

	void Awake()
	{
		if (original == Vector3.zero) original = transform.localPosition;
	}

	protected override void OnUpdate(float v) { transform.localPosition = from + (to - from) * v; }
}

/// <summary>Scales its transform (localScale).</summary>
public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float v) { transform.localScale = from + (to - from) * v; }
}

/// <summary>Moves a colour from `from` to `to`; nothing is drawn, so the colour is only held.</summary>
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;
	public Color value = Color.white;

	protected override void OnUpdate(float v)
	{
		value = new Color(from.r + (to.r - from.r) * v, from.g + (to.g - from.g) * v, from.b + (to.b - from.b) * v, from.a + (to.a - from.a) * v);
	}
}
