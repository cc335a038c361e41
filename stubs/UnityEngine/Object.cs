// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour
// and Transform, with Unity's null semantics for destroyed objects. Plain code, no renderer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public partial class Object
	{
		static int nextId;
		readonly int id = ++nextId;
		internal bool destroyed;
		string ownName;

		public virtual string name { get { return ownName; } set { ownName = value; } }

		public int GetInstanceID () { return id; }

		static bool IsNull (Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static implicit operator bool (Object o) { return !IsNull(o); }

		public static bool operator == (Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}

		public static bool operator != (Object a, Object b) { return !(a == b); }

		public override bool Equals (object o) { return o is Object other ? this == other : o == null && IsNull(this); }

		public override int GetHashCode () { return id; }

		/// <summary>
		/// Takes effect at the end of the frame, or once the delay in seconds has passed.
		/// </summary>
		public static void Destroy (Object obj, float t = 0f) { EngineHost.ScheduleDestroy(obj, t); }

		/// <summary>
		/// Empty in this stub, unlike Unity, which keeps the object across scene loads;
		/// EngineHost.Reset drops it like any other object.
		/// </summary>
		public static void DontDestroyOnLoad (Object obj) { }

		public static GameObject Instantiate (GameObject original) { return EngineHost.Clone(original, null, null); }

		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation)
		{
			return EngineHost.Clone(original, position, rotation);
		}

		public static T FindObjectOfType<T> () where T : Object
		{
			// Searches components on inactive objects too, unlike Unity, whose FindObjectOfType
			// skips inactive objects.
			return EngineHost.SceneObjects().SelectMany(g => g.components).OfType<T>().FirstOrDefault();
		}

		internal virtual void OnDestroyed () { }
	}

	public partial class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }

		public Transform transform { get { return go.transform; } }

		public string tag { get { return go.tag; } set { go.tag = value; } }

		public override string name { get { return go.name; } set { go.name = value; } }

		public T GetComponent<T> () { return go.GetComponent<T>(); }

		public T[] GetComponentsInChildren<T> () { return go.GetComponentsInChildren<T>(); }

		public T GetComponentInParent<T> () { return go.GetComponentInParent<T>(); }

		public void SendMessage (string methodName, object value = null) { go.SendMessage(methodName, value); }
	}

	public partial class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			// Only enabling raises a message here: setting false never calls OnDisable, as Unity
			// would.
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				if (value && go != null && go.activeInHierarchy) {
					EngineHost.Call(this, "OnEnable");
				}
			}
		}
	}

	public partial class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal List<EngineHost.Routine> routines = new List<EngineHost.Routine>();

		public void StartCoroutine (IEnumerator routine) { EngineHost.StartRoutine(this, routine); }

		public void StartCoroutine (string methodName)
		{
			// A name with no matching method throws a NullReferenceException here, where Unity
			// reports an error and starts nothing.
			StartCoroutine((IEnumerator)EngineHost.FindMethod(GetType(), methodName).Invoke(this, null));
		}

		public static void print (object message) { Debug.Log(message); }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent (Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	public sealed partial class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;
		bool active = true;

		/// <summary>
		/// Unity throws on a tag that is not defined and rejects a layer outside 0 to 31; this stub
		/// accepts any string or int.
		/// </summary>
		public string tag = "Untagged";

		public int layer;

		public Transform transform { get; private set; }

		public GameObject (string name) : this(name, true) { }

		internal GameObject (string name, bool register)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			if (register) {
				EngineHost.Register(this);
			}
		}

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// A prefab: lives outside the scene, so it never runs, is never found and only serves Instantiate.
		/// </summary>
		internal bool IsAsset { get { return transform.root.gameObject.isAsset; } }

		internal void Attach (Component c)
		{
			c.go = this;
			components.Add(c);
		}

		public void SetActive (bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy && !IsAsset) {
				HierarchyActivated(value);
			}
		}

		internal void HierarchyActivated (bool value)
		{
			foreach (Component c in components.ToArray()) {
				EngineHost.Activate(c, value);
			}
			foreach (Transform child in transform.children.ToArray()) {
				if (child.gameObject.activeSelf) {
					child.gameObject.HierarchyActivated(value);
				}
			}
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent (Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (GetComponent(r.m_Type0) == null) {
					AddComponent(r.m_Type0);
				}
			}
			var c = (Component)Activator.CreateInstance(type);
			Attach(c);
			if (activeInHierarchy && !IsAsset) {
				EngineHost.Activate(c, true);
			}
			return c;
		}

		public T GetComponent<T> ()
		{
			foreach (Component c in components) {
				if (c is T t && !c.destroyed) return t;
			}
			return default(T);
		}

		public Component GetComponent (Type type)
		{
			return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
		}

		public T[] GetComponents<T> () { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }

		public T[] GetComponentsInChildren<T> ()
		{
			var list = new List<T>();
			if (activeInHierarchy) {
				list.AddRange(GetComponents<T>());
				foreach (Transform child in transform.children) {
					list.AddRange(child.gameObject.GetComponentsInChildren<T>());
				}
			}
			return list.ToArray();
		}

		public T GetComponentInParent<T> ()
		{
			for (Transform t = transform; t != null; t = t.parent) {
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		/// <summary>
		/// Calls the named method on every MonoBehaviour of this object, as animation events and pages do.
		/// </summary>
		public void SendMessage (string methodName, object value = null)
		{
			// With no receiving method nothing happens, where Unity by default logs an error. A
			// receiver's exception arrives wrapped in TargetInvocationException, unlike Unity.
			foreach (MonoBehaviour b in GetComponents<MonoBehaviour>()) {
				MethodInfo m = EngineHost.FindMethod(b.GetType(), methodName);
				if (m != null) {
					m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value });
				}
			}
		}

		public static GameObject Find (string name)
		{
			// Matches the whole name only. Unity's GameObject.Find treats a name containing '/' as
			// a path through the hierarchy.
			return EngineHost.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public static GameObject FindWithTag (string tag)
		{
			return EngineHost.SceneObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag (string tag) { return FindWithTag(tag); }

		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			return EngineHost.SceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}

		internal override void OnDestroyed ()
		{
			foreach (Transform child in transform.children.ToArray()) {
				EngineHost.DestroyNow(child.gameObject);
			}
			// Unity calls OnDisable on active behaviours before OnDestroy; this stub calls only
			// OnDestroy.
			foreach (Component c in components) {
				if (c is MonoBehaviour && !c.destroyed && activeInHierarchy) {
					EngineHost.Call(c, "OnDestroy");
				}
				c.destroyed = true;
			}
			transform.SetParent(null, false);
		}
	}

	public partial class Transform : Component
	{
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 scale = Vector3.one;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		static Quaternion Normal (Quaternion q)
		{
			return q.x == 0 && q.y == 0 && q.z == 0 && q.w == 0 ? Quaternion.identity : q;
		}

		static Vector3 Div (Vector3 v, Vector3 s)
		{
			return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
		}

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }

		public Quaternion localRotation { get { return localRot; } set { localRot = Normal(value); } }

		public Vector3 localScale { get { return scale; } set { scale = value; } }

		public Vector3 position {
			get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
			set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = parentTransform == null ? Normal(value) : Quaternion.Inverse(parentTransform.rotation) * Normal(value); }
		}

		public Vector3 lossyScale {
			get { return parentTransform == null ? scale : Vector3.Scale(parentTransform.lossyScale, scale); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

		public int childCount { get { return children.Count; } }

		public Transform GetChild (int index) { return children[index]; }

		public void SetParent (Transform newParent, bool worldPositionStays = true)
		{
			Vector3 p = position;
			Quaternion r = rotation;
			Vector3 s = lossyScale;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
			if (worldPositionStays) {
				position = p;
				rotation = r;
				scale = newParent == null ? s : Div(s, newParent.lossyScale);
			}
		}

		/// <summary>
		/// Finds a child by name, or by a path of names separated by '/'.
		/// </summary>
		public Transform Find (string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/')) {
				t = t.children.FirstOrDefault(c => c.gameObject.name == part && !c.destroyed);
				if (t == null) return null;
			}
			return t;
		}

		public Transform FindChild (string name) { return Find(name); }

		public Vector3 TransformPoint (Vector3 p)
		{
			Vector3 local = localPos + localRot * Vector3.Scale(scale, p);
			return parentTransform == null ? local : parentTransform.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint (Vector3 p)
		{
			if (parentTransform != null) p = parentTransform.InverseTransformPoint(p);
			return Div(Quaternion.Inverse(localRot) * (p - localPos), scale);
		}

		public void Translate (float x, float y, float z) { position += rotation * new Vector3(x, y, z); }

		public void Rotate (Vector3 eulers) { localRotation = localRot * Quaternion.Euler(eulers); }

		public void Rotate (float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

		internal void CopyPose (Transform from)
		{
			localPos = from.localPos;
			localRot = from.localRot;
			scale = from.scale;
		}
	}
}
