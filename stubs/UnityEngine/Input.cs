// Stand-in for the Unity engine's Input, Time, Screen and Application: plain state that the host's part
// (examples, tests) sets, and records of what the scripts asked of the player or the page.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode
	{
		Backspace = 8, Escape = 27, Space = 32, A = 97, D = 100, W = 119,
		Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow
	}

	public struct Touch
	{
		public Vector2 position;
	}

	public static partial class Input
	{
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
		static readonly bool[] buttons = new bool[3], lastButtons = new bool[3];
		static Touch[] touches = new Touch[0];

		/// <summary>
		/// Settable here so the host can place the pointer; in Unity it is read-only and follows
		/// the real mouse.
		/// </summary>
		public static Vector3 mousePosition { get; set; }

		/// <summary>
		/// The characters typed this frame; the host sets it and it is cleared after the frame.
		/// </summary>
		public static string inputString { get; set; } = "";

		public static void SetMouseButton (int button, bool down) { buttons[button] = down; }

		public static void SetKey (KeyCode key, bool down)
		{
			if (down) keys.Add(key);
			else keys.Remove(key);
		}

		public static void SetTouches (params Vector2[] positions)
		{
			touches = positions.Select(p => new Touch { position = p }).ToArray();
		}

		public static bool GetKey (KeyCode key) { return keys.Contains(key); }

		public static bool GetKeyDown (KeyCode key) { return keys.Contains(key) && !lastKeys.Contains(key); }

		public static bool GetKeyUp (KeyCode key) { return !keys.Contains(key) && lastKeys.Contains(key); }

		public static bool GetMouseButton (int button) { return buttons[button]; }

		public static bool GetMouseButtonDown (int button) { return buttons[button] && !lastButtons[button]; }

		internal static bool GetMouseButtonUp (int button) { return !buttons[button] && lastButtons[button]; }

		public static bool anyKeyDown {
			get { return keys.Any(k => !lastKeys.Contains(k)) || Enumerable.Range(0, 3).Any(GetMouseButtonDown) || inputString.Length > 0; }
		}

		public static int touchCount { get { return touches.Length; } }

		public static Touch GetTouch (int index) { return touches[index]; }

		internal static void EndFrame ()
		{
			lastKeys.Clear();
			lastKeys.UnionWith(keys);
			buttons.CopyTo(lastButtons, 0);
			inputString = "";
		}

		internal static void Reset ()
		{
			keys.Clear();
			lastKeys.Clear();
			System.Array.Clear(buttons, 0, 3);
			System.Array.Clear(lastButtons, 0, 3);
			touches = new Touch[0];
			mousePosition = Vector3.zero;
			inputString = "";
		}
	}

	public static partial class Time
	{
		static float frameDelta;
		internal static bool inFixedStep;

		/// <summary>
		/// Unlike Unity, where reading it inside FixedUpdate gives Time.fixedTime, this stub gives
		/// the frame time there as well.
		/// </summary>
		public static float time { get; private set; }

		public static float fixedDeltaTime { get; set; } = 0.02f;

		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }

		public static float unscaledDeltaTime { get { return frameDelta; } }

		internal static void BeginFrame (float dt)
		{
			frameDelta = dt;
			time += dt;
		}

		internal static void Reset ()
		{
			time = frameDelta = 0;
		}
	}

	public static partial class Screen
	{
		/// <summary>
		/// Settable, and 800 by 600 unless the host changes them; Unity's are read-only and report
		/// the real window.
		/// </summary>
		public static int width { get; set; } = 800;

		public static int height { get; set; } = 600;
	}

	public enum RuntimePlatform
	{
		OSXWebPlayer, WindowsWebPlayer, Android, LinuxPlayer
	}

	public static partial class Application
	{
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

		public static bool isEditor { get; set; }

		public static int targetFrameRate { get; set; }

		public static int loadedLevel { get; set; }

		public static string loadedLevelName { get; set; } = "";

		/// <summary>
		/// Levels the scripts asked to load, by name or index, in order; the host's part builds what it needs.
		/// </summary>
		public static readonly List<string> levelRequests = new List<string>();

		/// <summary>
		/// What the scripts sent to the page: ExternalEval's script, ExternalCall's "name(arg,arg)".
		/// </summary>
		public static readonly List<string> externalCalls = new List<string>();

		public static bool quitRequested { get; private set; }

		/// <summary>
		/// Unity loads the scene and afterwards reports it through loadedLevel and loadedLevelName;
		/// this stub changes neither.
		/// </summary>
		public static void LoadLevel (string name) { levelRequests.Add(name); }

		public static void LoadLevel (int index) { levelRequests.Add(index.ToString()); }

		public static void ExternalEval (string script) { externalCalls.Add(script); }

		public static void ExternalCall (string functionName, params object[] args)
		{
			externalCalls.Add(functionName + "(" + string.Join(",", args) + ")");
		}

		public static void Quit () { quitRequested = true; }

		internal static void Reset ()
		{
			levelRequests.Clear();
			externalCalls.Clear();
			quitRequested = false;
			loadedLevel = 0;
			loadedLevelName = "";
			platform = RuntimePlatform.LinuxPlayer;
			isEditor = false;
		}
	}
}
