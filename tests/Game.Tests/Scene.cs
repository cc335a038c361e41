using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DrateVik.TextBox;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The host's part for the game's tests: builds what a scene would hold (objects, labels with a plain font, prefabs,
/// the camera) and plays the player's mouse and keys.
/// </summary>
static partial class Scene
{
	static readonly BitmapFont font = new BitmapFont(1f, 1f);

	static readonly Dictionary<FieldInfo, object> initial = typeof(Global).GetFields(BindingFlags.Static | BindingFlags.Public)
		.ToDictionary(f => f, f => f.GetValue(null) is Array a ? a.Clone() : f.GetValue(null));

	/// <summary>
	/// An empty scene, Global as at start and no saved progress.
	/// </summary>
	public static void New ()
	{
		EngineHost.Reset();
		foreach (var f in initial) {
			f.Key.SetValue(null, f.Value is Array a ? a.Clone() : f.Value);
		}
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "game_tests_prefs.txt");
		File.Delete(PlayerPrefs.path);
		PlayerPrefs.ResetStore();
	}

	public static Camera Camera ()
	{
		Camera cam = Add<Camera>("MainCamera", null, new Vector3(0f, 0f, -10f));
		cam.tag = "MainCamera";
		cam.orthographicSize = 50f;
		return cam;
	}

	public static GameObject Add (string name, Transform parent = null, Vector3 position = default(Vector3), params Type[] components)
	{
		var g = new GameObject(name);
		g.transform.parent = parent;
		g.transform.position = position;
		foreach (Type t in components) {
			Component c = g.AddComponent(t);
			if (c is TextBox box) box.font = font;
		}
		return g;
	}

	public static T Add<T> (string name, Transform parent = null, Vector3 position = default(Vector3)) where T : Component
	{
		return Add(name, parent, position, typeof(T)).GetComponent<T>();
	}

	public static CCText Label (string name, Transform parent = null, Vector3 position = default(Vector3))
	{
		return Add<CCText>(name, parent, position);
	}

	/// <summary>
	/// A prefab with the given components; it stays out of the scene and serves Instantiate.
	/// </summary>
	public static GameObject Prefab (string name, params Type[] components)
	{
		GameObject g = EngineHost.NewPrefab(name);
		foreach (Type t in components) {
			Component c = g.AddComponent(t);
			if (c is TextBox box) box.font = font;
		}
		return g;
	}

	public static AudioClip[] Clips (int count)
	{
		var clips = new AudioClip[count];
		for (int i = 0; i < count; i++) clips[i] = AudioClip.Create("clip" + i, 44100, 1, 44100, false);
		return clips;
	}

	public static void MouseAt (Vector3 world)
	{
		Input.mousePosition = UnityEngine.Camera.main.WorldToScreenPoint(world);
	}

	/// <summary>
	/// Presses the left button over a point for one frame and releases it the next.
	/// </summary>
	public static void Click (Vector3 world)
	{
		MouseAt(world);
		Click();
	}
}
