// Stand-in for the Unity engine's player loop, coroutines and Instantiate/Destroy. The host's part (examples,
// tests) drives it: EngineHost.Step runs one frame, EngineHost.Reset starts an empty scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public static class EngineHost
	{
		internal sealed class Routine
		{
			public IEnumerator routine;
			public float waitUntil;
			public WWW waitFor;
		}

		static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static readonly HashSet<long> touching = new HashSet<long>();
		static GameObject mouseOver;
		static float fixedAccumulator;

		internal static IEnumerable<GameObject> SceneObjects ()
		{
			return scene.Where(g => !g.destroyed && !g.IsAsset).ToList();
		}

		internal static void Register (GameObject g) { scene.Add(g); }

		/// <summary>
		/// Makes a prefab: an object kept out of the scene that Instantiate copies. Add children and components after this call.
		/// </summary>
		public static GameObject NewPrefab (string name)
		{
			var g = new GameObject(name, false);
			g.isAsset = true;
			return g;
		}

		/// <summary>
		/// Drops every object and all input, time and recorded state, as a fresh scene.
		/// </summary>
		public static void Reset ()
		{
			foreach (GameObject g in scene) {
				g.destroyed = true;
			}
			scene.Clear();
			pendingDestroys.Clear();
			touching.Clear();
			mouseOver = null;
			fixedAccumulator = 0;
			Time.Reset();
			Input.Reset();
			Application.Reset();
			ResetHooks?.Invoke();
		}

		/// <summary>
		/// Other parts of the stand-in (and plug-in stand-ins) add their own state to clear here.
		/// </summary>
		public static event Action ResetHooks;

		public static void Run (int frames, float deltaTime = 1f / 60f)
		{
			for (int i = 0; i < frames; i++) {
				Step(deltaTime);
			}
		}

		/// <summary>
		/// One frame: Start, fixed steps with physics, mouse events, Update, coroutines, OnGUI, destroys. A behaviour
		/// that becomes active during the frame gets no FixedUpdate, Update or OnGUI before its Start in the next.
		/// </summary>
		public static void Step (float deltaTime = 1f / 60f)
		{
			Time.BeginFrame(deltaTime);
			ForEachBehaviour(b => {
				if (!b.started) {
					b.started = true;
					Call(b, "Start");
				}
			});
			fixedAccumulator += deltaTime;
			while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f) {
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				ForEachStarted("FixedUpdate");
				Physics2D.Simulate(Time.fixedDeltaTime);
				Triggers();
				Time.inFixedStep = false;
			}
			MouseEvents();
			ForEachStarted("Update");
			ForEachBehaviour(RunRoutines);
			GUI.BeginFrame();
			ForEachStarted("OnGUI");
			foreach (var d in pendingDestroys.ToList()) {
				if (d.Value <= Time.time) {
					pendingDestroys.Remove(d);
					DestroyNow(d.Key);
				}
			}
			scene.RemoveAll(g => g.destroyed);
			Input.EndFrame();
		}

		static void ForEachBehaviour (Action<MonoBehaviour> action)
		{
			foreach (GameObject g in SceneObjects()) {
				foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) {
					if (!b.destroyed && b.enabled && g.activeInHierarchy) {
						action(b);
					}
				}
			}
		}

		static void ForEachStarted (string message)
		{
			ForEachBehaviour(b => {
				if (b.started) Call(b, message);
			});
		}

		internal static MethodInfo FindMethod (Type type, string name)
		{
			string key = type.FullName + "." + name;
			if (!methods.TryGetValue(key, out MethodInfo m)) {
				for (Type t = type; t != null && m == null; t = t.BaseType) {
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				}
				methods[key] = m;
			}
			return m;
		}

		/// <summary>
		/// Calls a message method such as Update on a behaviour, when its script has one.
		/// </summary>
		internal static void Call (Component c, string name, object arg = null)
		{
			if (!(c is MonoBehaviour)) return;
			MethodInfo m = FindMethod(c.GetType(), name);
			if (m == null) return;
			try {
				m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e) {
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		/// <summary>
		/// Awake the first time a component's object becomes active, then OnEnable each time it does.
		/// </summary>
		internal static void Activate (Component c, bool value)
		{
			if (c is MonoBehaviour b && !b.destroyed) {
				if (value && !b.awoken) {
					b.awoken = true;
					Call(b, "Awake");
				}
				if (value && b.enabled) {
					Call(b, "OnEnable");
				}
				if (!value) {
					b.routines.Clear();
				}
			}
		}

		internal static void ScheduleDestroy (Object obj, float delay)
		{
			if (obj is object) {
				pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
			}
		}

		internal static void DestroyNow (Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			if (obj is Component c && !(obj is Transform)) {
				if (c is MonoBehaviour && c.gameObject.activeInHierarchy) Call(c, "OnDestroy");
				c.go.components.Remove(c);
			}
			obj.OnDestroyed();
			obj.destroyed = true;
		}

		/// <summary>
		/// Copies a GameObject with its children and components; references inside the copied hierarchy point at the copies.
		/// </summary>
		internal static GameObject Clone (GameObject source, Vector3? position, Quaternion? rotation)
		{
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyObject(source, map);
			copy.name = source.name + "(Clone)";
			foreach (var pair in map.ToList()) {
				if (pair.Key is Component && !(pair.Key is Transform)) {
					CopyFields(pair.Key, pair.Value, map);
				}
			}
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			if (copy.activeSelf) copy.HierarchyActivated(true);
			return copy;
		}

		static GameObject CopyObject (GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			copy.SetActive(source.activeSelf);
			copy.transform.CopyPose(source.transform);
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components) {
				if (c is Transform) continue;
				var cc = (Component)Activator.CreateInstance(c.GetType());
				copy.Attach(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children) {
				CopyObject(child.gameObject, map).transform.SetParent(copy.transform, false);
			}
			return copy;
		}

		/// <summary>
		/// Engine components copy all their state; scripts copy what Unity serializes (their public fields).
		/// </summary>
		static void CopyFields (Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType) {
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (engine ? f.DeclaringType == typeof(MonoBehaviour) : !f.IsPublic) continue;
					if (f.IsInitOnly) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap (object value, Dictionary<Object, Object> map)
		{
			if (value is Object o && map.TryGetValue(o, out Object mapped)) return mapped;
			if (value is Array a) {
				var copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) {
					copy.SetValue(Remap(copy.GetValue(i), map), i);
				}
				return copy;
			}
			return value;
		}

		internal static void StartRoutine (MonoBehaviour owner, IEnumerator e)
		{
			var r = new Routine { routine = e };
			owner.routines.Add(r);
			Advance(owner, r);
		}

		static void RunRoutines (MonoBehaviour b)
		{
			foreach (Routine r in b.routines.ToList()) {
				if (Waiting(r)) continue;
				Advance(b, r);
			}
		}

		static bool Waiting (Routine r)
		{
			return r.waitUntil > Time.time || (r.waitFor != null && !r.waitFor.isDone);
		}

		static void Advance (MonoBehaviour owner, Routine r)
		{
			if (!r.routine.MoveNext()) {
				owner.routines.Remove(r);
				return;
			}
			object y = r.routine.Current;
			if (y is WaitForSeconds w) {
				r.waitUntil = Time.time + w.seconds;
			}
			r.waitFor = y as WWW;
		}

		static void Send (GameObject g, string name, object arg = null)
		{
			foreach (MonoBehaviour m in g.GetComponents<MonoBehaviour>()) {
				if (m.enabled && !g.destroyed) Call(m, name, arg);
			}
		}

		static long PairKey (Collider2D a, Collider2D b)
		{
			int x = a.GetInstanceID(), y = b.GetInstanceID();
			return x < y ? ((long)x << 32) | (uint)y : ((long)y << 32) | (uint)x;
		}

		/// <summary>
		/// OnTriggerEnter2D once when two 2D colliders begin to overlap, one a trigger and one with a Rigidbody2D.
		/// </summary>
		static void Triggers ()
		{
			List<Collider2D> all = Physics2D.ActiveColliders();
			var now = new HashSet<long>();
			for (int i = 0; i < all.Count; i++) {
				for (int j = i + 1; j < all.Count; j++) {
					Collider2D a = all[i], b = all[j];
					if (!a || !b || !(a.isTrigger || b.isTrigger)) continue;
					if (a.transform.root == b.transform.root) continue;
					if (a.GetComponentInParent<Rigidbody2D>() == null && b.GetComponentInParent<Rigidbody2D>() == null) continue;
					if (!a.Overlaps(b)) continue;
					long key = PairKey(a, b);
					now.Add(key);
					if (touching.Contains(key)) continue;
					Send(a.gameObject, "OnTriggerEnter2D", b);
					Send(b.gameObject, "OnTriggerEnter2D", a);
				}
			}
			touching.Clear();
			touching.UnionWith(now);
		}

		/// <summary>
		/// OnMouseOver each frame on the collider under the mouse, OnMouseExit when the mouse leaves it.
		/// </summary>
		static void MouseEvents ()
		{
			Camera cam = Camera.main;
			GameObject hit = null;
			if (cam != null) {
				if (Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit h)) {
					hit = h.collider.gameObject;
				}
				else {
					RaycastHit2D h2 = Physics2D.Raycast(cam.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
					if (h2) hit = h2.collider.gameObject;
				}
			}
			if (mouseOver && mouseOver != hit) {
				Send(mouseOver, "OnMouseExit");
			}
			if (hit) {
				Send(hit, "OnMouseOver");
			}
			mouseOver = hit;
		}
	}
}
