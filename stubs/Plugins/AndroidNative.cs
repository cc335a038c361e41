// Stand-in of the Android native plugin's common parts: its event dispatch, its singletons, the popup,
// the status bar and the settings. Nothing reaches Java; each answers in memory.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnionAssets.FLE;

namespace UnionAssets.FLE
{
	public class CEvent
	{
		public object data;
	}

	/// <summary>Listeners keyed by event name, called in the order they were added.</summary>
	public class EventDispatcher : MonoBehaviour
	{
		Dictionary<string, List<Delegate>> listeners = new Dictionary<string, List<Delegate>>();

		public void addEventListener (string eventName, Action listener) { Listeners(eventName).Add(listener); }
		public void addEventListener (string eventName, Action<CEvent> listener) { Listeners(eventName).Add(listener); }
		public void removeEventListener (string eventName, Action listener) { Listeners(eventName).Remove(listener); }
		public void removeEventListener (string eventName, Action<CEvent> listener) { Listeners(eventName).Remove(listener); }

		public void dispatch (string eventName, object data = null)
		{
			CEvent e = new CEvent { data = data };
			foreach (Delegate listener in Listeners(eventName).ToArray()) {
				if (listener is Action) ((Action)listener)();
				else ((Action<CEvent>)listener)(e);
			}
		}

		List<Delegate> Listeners (string eventName)
		{
			List<Delegate> list;
			if (!listeners.TryGetValue(eventName, out list)) listeners[eventName] = list = new List<Delegate>();
			return list;
		}
	}
}

/// <summary>
/// The one T in the scene, made on a new GameObject when there is none; so each scene (and each
/// EngineHost.Reset) starts with fresh ones.
/// </summary>
public class SA_Singleton<T> : EventDispatcher where T : MonoBehaviour
{
	public static T instance {
		get {
			T found = FindObjectOfType<T>();
			if (found == null) found = new GameObject(typeof(T).Name).AddComponent<T>();
			return found;
		}
	}

	/// <summary>True while there is no T in the scene.</summary>
	public static bool IsDestroyed { get { return FindObjectOfType<T>() == null; } }
}

public static class AN_PoupsProxy
{
	public static void showMessage (string title, string message) { }
}

public static class SA_StatusBar
{
	public static string text;
}

public class AndroidNativeSettings
{
	public static readonly AndroidNativeSettings Instance = new AndroidNativeSettings();

	public bool EnableGamesAPI;
}
