using UnityEngine;

/// <summary>
/// The player's hand, for both test projects: a button or key held for one frame and released the next.
/// </summary>
static partial class Scene
{
	public static void Click ()
	{
		Input.SetMouseButton(0, true);
		EngineHost.Step();
		Input.SetMouseButton(0, false);
		EngineHost.Step();
	}

	public static void Press (KeyCode key)
	{
		Input.SetKey(key, true);
		EngineHost.Step();
		Input.SetKey(key, false);
		EngineHost.Step();
	}
}
