// Stands in for the Unity engine's player loop: object registry, life cycle messages, coroutines,
// collisions, destroy and scene loading. Driven by the player (player/) and by tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static Func<string, bool> SceneBuilder;
		public static Action<string> Log = Console.WriteLine;
		public static bool QuitRequested;
		public static int Frame { get; private set; }

		static List<GameObject> objects = new List<GameObject>();
		static List<Component> components = new List<Component>();
		static List<Component> startQueue = new List<Component>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<Object> destroyQueue = new List<Object>();
		static List<Component> deferredWake = new List<Component>();
		static HashSet<long> touching = new HashSet<long>();
		static bool loading;
		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

		public static IEnumerable<GameObject> AllObjects { get { return objects.Where(o => !o.destroyed).ToList(); } }

		public static GameObject FindNewestActive(string name)
		{
			for (int i = objects.Count - 1; i >= 0; i--)
				if (!objects[i].destroyed && objects[i].name == name && objects[i].activeInHierarchy) return objects[i];
			return null;
		}

		// ---- host calls ----

		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parentT == null) DestroyNow(go);
			objects.Clear(); components.Clear(); startQueue.Clear(); coroutines.Clear();
			destroyQueue.Clear(); deferredWake.Clear(); touching.Clear();
			loading = false;
			Frame = 0;
			QuitRequested = false;
			Application.levelName = "";
			Application.pendingLevel = null;
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Forget();
			Random.Reseed();
		}

		public static void LoadScene(string name)
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parentT == null && !go.persistent) DestroyNow(go);
			Application.levelName = name;
			Application.pendingLevel = null;
			loading = true;
			bool built;
			try { built = SceneBuilder != null && SceneBuilder(name); }
			finally { loading = false; }
			if (!built) Debug.LogError("Scene '" + name + "' couldn't be loaded: no builder for it");
			List<Component> list = deferredWake;
			deferredWake = new List<Component>();
			foreach (Component c in list) c.deferred = false;
			foreach (Component c in list)
				if (!c.destroyed && c.go.activeInHierarchy) Wake(c);
		}

		public static void Step()
		{
			Frame++;
			// Every frame advances time by the fixed Settings.Step, scaled by timeScale, whereas
			// Unity's frame delta follows the real time that passed.
			Time.unscaledDelta = Settings.Step;
			Time.realtimeD += Settings.Step;
			Time.delta = Settings.Step * Time.timeScale;
			Time.timeD += Time.delta;
			Input.BeginFrame();
			RunStarts();
			foreach (Component c in components.ToArray())
			{
				if (c.destroyed || !c.started || !c.enabledState) continue;
				if (c is MonoBehaviour) Call(c, "Update", null); else c.EngineTick();
			}
			RunCoroutines();
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed && c.started && c.enabledState) Call(c, "LateUpdate", null);
			RunStarts();	// Unity starts what this frame made before its physics step
			// Collisions are checked once a frame after LateUpdate, by overlap only, whereas
			// Unity's physics runs on its fixed step before Update.
			CheckCollisions();
			while (destroyQueue.Count > 0)
			{
				Object[] list = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
			objects.RemoveAll(o => o.destroyed);
			components.RemoveAll(c => c.destroyed);
			Input.EndFrame();
			if (Application.pendingLevel != null) LoadScene(Application.pendingLevel);
		}

		// Start (void or a coroutine) on each enabled component that has not started yet.
		public static void RunStarts()
		{
			while (startQueue.Count > 0)
			{
				List<Component> list = startQueue;
				startQueue = new List<Component>();
				foreach (Component c in list)
				{
					c.startQueued = false;
					if (c.destroyed || c.started || !c.enabledState) continue;
					c.started = true;
					object r = Call(c, "Start", null);
					if (r is IEnumerator e) StartCoroutine((MonoBehaviour)c, e);
				}
			}
		}

		public static void Run(float seconds)
		{
			int n = (int)Math.Ceiling(seconds / Settings.Step - 1e-4);
			for (int i = 0; i < n; i++) Step();
		}

		// The app going to background (true) or coming back (false): OnApplicationPause on active objects.
		public static void ApplicationPause(bool paused)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed && c.awoken && c.go.activeInHierarchy) Call(c, "OnApplicationPause", paused);
		}

		// The app quitting (Application.Quit, or the player ending): OnApplicationQuit on active objects, once.
		public static void ApplicationQuit()
		{
			if (QuitRequested) return;
			QuitRequested = true;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed && c.awoken && c.go.activeInHierarchy) Call(c, "OnApplicationQuit", null);
		}

		// ---- registry and life cycle ----

		internal static void RegisterObject(GameObject go) { objects.Add(go); }

		internal static void RegisterComponent(Component c)
		{
			components.Add(c);
			if (loading) { c.deferred = true; deferredWake.Add(c); }
		}

		// A component added at run time: Awake/OnEnable now if its object is active.
		internal static void Added(Component c)
		{
			if (!c.deferred && c.go.activeInHierarchy) Wake(c);
		}

		static void Wake(Component c)
		{
			if (c.deferred || c.destroyed) return;
			if (!c.awoken)
			{
				c.awoken = true;
				Call(c, "Awake", null);
				if (c.destroyed) return;
			}
			Refresh(c);
		}

		static void Refresh(Component c)
		{
			if (c.deferred) return;
			bool want = !c.destroyed && c.EnabledFlag && c.go.activeInHierarchy;
			if (want && !c.enabledState)
			{
				c.enabledState = true;
				c.EngineEnable();
				Call(c, "OnEnable", null);
				if (!c.started && !c.startQueued) { c.startQueued = true; startQueue.Add(c); }
			}
			else if (!want && c.enabledState)
			{
				c.enabledState = false;
				Call(c, "OnDisable", null);
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!b.destroyed && b.go.activeInHierarchy) Wake(b);
		}

		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (now == wasActive) return;
			List<Component> list = new List<Component>();
			Collect(go.transform, list);
			foreach (Component c in list)
				if (now) { if (c.go.activeInHierarchy) Wake(c); }
				else Refresh(c);
			if (!now) StopInactiveCoroutines();
		}

		static void Collect(Transform t, List<Component> list)
		{
			list.AddRange(t.gameObject.components);
			foreach (Transform ch in t.children.ToArray()) Collect(ch, list);
		}

		// Most derived declaration of a message method, private ones too.
		internal static MethodInfo FindMessage(Type type, string name, object arg)
		{
			MethodInfo[] ms;
			if (!methodCache.TryGetValue((type, name), out ms))
			{
				ms = null;
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					MethodInfo[] found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition).ToArray();
					if (found.Length > 0) { ms = found; break; }
				}
				methodCache[(type, name)] = ms;
			}
			if (ms == null) return null;
			foreach (MethodInfo m in ms)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) return m;
			}
			foreach (MethodInfo m in ms) if (m.GetParameters().Length == 0) return m;
			return null;
		}

		static object Call(Component c, string name, object arg)
		{
			if (!(c is MonoBehaviour)) return null;
			MethodInfo m = FindMessage(c.GetType(), name, arg);
			return m == null ? null : Invoke(c, m, arg);
		}

		internal static object Invoke(Component c, MethodInfo m, object arg)
		{
			try
			{
				return m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(c.GetType().Name + "." + m.Name + " on '" + (c.go == null ? "?" : c.go.name) + "': " + e.InnerException);
				return null;
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (owner.destroyed || !owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			co.lastFrame = Frame;
			while (!co.done)
			{
				if (co.stack.Count == 0) { co.done = true; break; }
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogError("Coroutine of " + co.owner.GetType().Name + ": " + e);
					co.done = true;
					break;
				}
				if (co.done) break;
				if (!more) { co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator inner) { co.stack.Push(inner); continue; }
				if (y is WaitForSeconds w) co.waitUntil = Time.time + w.seconds;
				else if (y is Coroutine other && !other.done) co.waitFor = other;
				// Any other yielded value, null or an AsyncOperation included, resumes next frame,
				// whereas Unity holds a coroutine that yields an AsyncOperation until the
				// operation is done.
				break;
			}
			if (!co.done) return;
			// a coroutine waiting on this one goes on in the same frame
			foreach (Coroutine w in coroutines.ToArray())
				if (ReferenceEquals(w.waitFor, co) && !w.done && !w.owner.destroyed && w.owner.go.activeInHierarchy) { w.waitFor = null; Advance(w); }
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.lastFrame == Frame) continue;
				if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
				if (co.waitFor != null) { if (!co.waitFor.done) continue; co.waitFor = null; }
				if (co.waitUntil >= 0) { if (Time.time + 1e-5f < co.waitUntil) continue; co.waitUntil = -1; }
				Advance(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		static void StopInactiveCoroutines()
		{
			foreach (Coroutine co in coroutines)
				if (co.owner.destroyed || !co.owner.go.activeInHierarchy) co.done = true;
		}

		// ---- collisions ----

		internal static IEnumerable<Collider> Colliders()
		{
			foreach (Component c in components.ToArray())
				if (c is Collider col && col.Live) yield return col;
		}

		// Pairs with at least one Rigidbody (not the same one) that overlap now and did not last frame.
		static void CheckCollisions()
		{
			List<Collider> cols = Colliders().ToList();
			Dictionary<Collider, Rigidbody> body = new Dictionary<Collider, Rigidbody>();
			foreach (Collider c in cols) body[c] = c.AttachedRigidbody;
			HashSet<long> now = new HashSet<long>();
			List<(Collider, Collider)> enter = new List<(Collider, Collider)>();
			foreach (Collider a in cols)
			{
				if (body[a] == null) continue;
				foreach (Collider b in cols)
				{
					if (ReferenceEquals(a, b) || ReferenceEquals(body[a], body[b])) continue;
					if (body[b] != null && b.id < a.id) continue; // that pair is seen from b's side
					if (!Collider.Overlap(a, b)) continue;
					long key = ((long)Math.Min(a.id, b.id) << 32) | (uint)Math.Max(a.id, b.id);
					if (!now.Add(key)) continue;
					if (!touching.Contains(key)) enter.Add((a, b));
				}
			}
			touching = now;
			foreach ((Collider a, Collider b) in enter)
			{
				// Only OnCollisionEnter is sent, whereas Unity also sends OnCollisionStay,
				// OnCollisionExit and the trigger messages.
				SendCollision(a, b);
				SendCollision(b, a);
			}
		}

		static void SendCollision(Collider self, Collider other)
		{
			if (self.destroyed || other.destroyed) return;
			Collision col = new Collision { other = other, points = new[] { new ContactPoint { point = other.ClosestPoint(self.Center) } } };
			foreach (Component c in self.go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed && c.awoken) Call(c, "OnCollisionEnter", col);
		}

		// ---- destroy ----

		internal static void DestroyLater(Object obj)
		{
			if (obj is null || obj.destroyed) return;
			destroyQueue.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.destroyed) return;
			if (obj is GameObject go)
			{
				List<Component> list = new List<Component>();
				Collect(go.transform, list);
				foreach (Component c in list)
					if (c.enabledState) { c.enabledState = false; Call(c, "OnDisable", null); }
				foreach (Component c in list)
					if (c.awoken && !c.destroyed) Call(c, "OnDestroy", null);
				if (go.destroyed) return;
				if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
				go.transform.parentT = null;
				MarkDestroyed(go.transform);
			}
			else if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				return;
			}
			else if (obj is Component c)
			{
				if (c.enabledState) { c.enabledState = false; Call(c, "OnDisable", null); }
				if (c.awoken) Call(c, "OnDestroy", null);
				c.destroyed = true;
				c.go.components.Remove(c);
			}
			else obj.destroyed = true;
			StopInactiveCoroutines();
		}

		static void MarkDestroyed(Transform t)
		{
			t.gameObject.destroyed = true;
			foreach (Component c in t.gameObject.components) c.destroyed = true;
			foreach (Transform ch in t.children) MarkDestroyed(ch);
		}

		internal static void KeepOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go == null) return;
			Transform t = go.transform;
			while (t.parentT != null) t = t.parentT;
			t.gameObject.persistent = true;
		}

		internal static Object FindOfType(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c) && c.go.activeInHierarchy) return c;
			return null;
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null)
			{
				// An object with no GameObject comes back as a fresh instance that has only the
				// name copied, whereas Unity's Instantiate copies the object's data, such as a
				// material's properties.
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component> added = new List<Component>();
			GameObject root = CloneTree(srcGo, null, map, added);
			root.name = srcGo.name + "(Clone)";
			root.transform.position = srcGo.transform.position;
			root.transform.SetWorldRot(srcGo.transform.WorldRot);
			root.transform.localScale = srcGo.transform.lossyScale;
			foreach (KeyValuePair<Object, Object> p in map)
				if (p.Key is Component sc && !(sc is Transform)) Cloner.CopyFields(sc, (Component)p.Value, map);
			foreach (Component c in added)
				if (!c.deferred && !c.destroyed && c.go.activeInHierarchy) Wake(c);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> added)
		{
			GameObject go = new GameObject(src.name);
			go.tag = src.tag;
			go.isStatic = src.isStatic;
			go.activeSelfFlag = src.activeSelfFlag;
			Transform st = src.transform, t = go.transform;
			if (parent != null) { t.parentT = parent; parent.children.Add(t); }
			t.CopyLocal(st);
			map[src] = go;
			map[st] = t;
			foreach (Component sc in src.components)
			{
				if (sc is Transform || sc.destroyed) continue;
				Component c = (Component)Activator.CreateInstance(sc.GetType(), true);
				if (c is Behaviour b) b.enabledFlag = ((Behaviour)sc).enabledFlag;
				go.Attach(c);
				RegisterComponent(c);
				added.Add(c);
				map[sc] = c;
			}
			foreach (Transform ch in st.children) CloneTree(ch.gameObject, t, map, added);
			return go;
		}
	}
}
