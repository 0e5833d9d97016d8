// Stands in for the Unity engine's built-in components and assets: Animation, ParticleSystem, Camera, Light,
// Renderer, Material, Rigidbody's siblings, AudioSource, NavMeshAgent, textures. No rendering or sound.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
		}
	}

	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
	}

	// Named clips with a length (AddClip from a scene builder; an unknown clip plays for 1 s).
	// Play/CrossFade start a clip at the current game time; with wrapMode Once (or Default) isPlaying turns
	// false when the clip's length has passed, with Loop/PingPong/ClampForever it stays true.
	public class Animation : Behaviour
	{
		[SerializeField] List<string> clipNames = new List<string>();
		[SerializeField] List<float> clipLengths = new List<float>();
		public WrapMode wrapMode;
		string current;
		float startTime, length;

		public void AddClip(string name, float length)
		{
			int i = clipNames.IndexOf(name);
			if (i >= 0) clipLengths[i] = length;
			else { clipNames.Add(name); clipLengths.Add(length); }
		}

		public bool Play(string animation)
		{
			int i = clipNames.IndexOf(animation);
			current = animation;
			length = i >= 0 ? clipLengths[i] : 1f;
			startTime = Time.time;
			return true;
		}
		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }

		public bool isPlaying
		{
			get
			{
				if (current == null || !enabled || !gameObject.activeInHierarchy) return false;
				if (wrapMode == WrapMode.Once || wrapMode == WrapMode.Default) return Time.time - startTime < length;
				return true;
			}
		}
	}

	// Plays for `duration` seconds of game time from when its object becomes active.
	public class ParticleSystem : Component
	{
		public float startSize = 1f, startSpeed = 5f;
		public float duration = 1f;
		float startTime = float.NegativeInfinity;
		internal override void EngineEnable() { startTime = Time.time; }
		public bool isPlaying { get { return gameObject.activeInHierarchy && Time.time - startTime < duration; } }
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
	}

	// Orthographic: ScreenPointToRay maps screen pixel (sx, sy), origin bottom-left, to the point
	// position + right * ((sx / Screen.width - 0.5) * 2 * orthographicSize * Screen.width / Screen.height)
	//          + up * ((sy / Screen.height - 0.5) * 2 * orthographicSize)
	// of the camera's transform, and the ray runs along the camera's forward from there.
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public Ray ScreenPointToRay(Vector3 position)
		{
			float w = Screen.width, h = Screen.height;
			float u = (position.x / w - 0.5f) * 2f * orthographicSize * w / h;
			float v = (position.y / h - 0.5f) * 2f * orthographicSize;
			Transform t = transform;
			return new Ray(t.position + t.right * u + t.up * v, t.forward);
		}
	}

	public class Renderer : Component
	{
		public Material material;
		public bool enabled = true;
	}

	public class TrailRenderer : Renderer { }

	public class Material : Object { }
	public class Mesh : Object { }
	public class Texture : Object { }
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { }
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1f;
	}

	// Walks its transform straight toward destination at `speed` units a second of game time, facing its way.
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		Vector3 target;
		bool hasTarget;

		public Vector3 destination
		{
			get { return hasTarget ? target : transform.position; }
			set { target = value; hasTarget = true; }
		}

		internal override void EngineTick()
		{
			if (!hasTarget) return;
			Transform t = transform;
			Vector3 d = target - t.position;
			float step = speed * Time.deltaTime;
			if (d.magnitude <= step) { t.position = target; return; }
			t.LookAt(new Vector3(target.x, t.position.y, target.z));
			t.position = t.position + d.normalized * step;
		}
	}
}
