// The host's part for DrateVik.TextBox: builds a scene with a clickable story box, points the mouse at the
// "moonless" link, clicks it and prints the passage shown and the number of quads in the mesh.
using System;
using System.Reflection;
using UnityEngine;
using DrateVik.EventSystem;
using DrateVik.TextBox;
using DrateVik.TextBox.Examples;

static class Program
{
	static void Main ()
	{
		EngineHost.Reset();

		var cameraObject = new GameObject("Camera") { tag = "MainCamera" };
		cameraObject.transform.position = new Vector3(0f, 0f, -10f);
		Camera camera = cameraObject.AddComponent<Camera>();
		cameraObject.AddComponent<PointerEventDispatcher>();

		// Built inactive so the fields are set before the behaviours wake, as a scene file would.
		var boxObject = new GameObject("Story");
		boxObject.SetActive(false);
		TextBox box = boxObject.AddComponent<TextBox>();
		box.font = new BitmapFont(0.2f, 0.4f);
		box.lineHeight = 0.4f;
		box.width = 10f;
		box.boundsLeft = -5f;
		box.boundsTop = 4f;
		box.styles[0].color = new Color(0.5f, 0.7f, 1f, 1f);
		box.styles[1].color = new Color(1f, 0.8f, 0.2f, 1f);
		box.styles[1].scale = 1.2f;
		box.styles[2].color = new Color(0.8f, 0.8f, 0.8f, 1f);
		box.styles[3].color = new Color(1f, 0.3f, 0.3f, 1f);
		box.styles[3].scale = 1.1f;

		var meshObject = new GameObject("Mesh");
		meshObject.transform.SetParent(boxObject.transform, false);
		MeshFilter mesh = meshObject.AddComponent<TextMeshRenderer>().GetComponent<MeshFilter>();

		BoxCollider collider = boxObject.AddComponent<BoxCollider>();
		collider.size = new Vector3(10f, 8f, 0.1f);

		ClickableExample clickable = boxObject.AddComponent<ClickableExample>();
		clickable.cursorNormal = new Texture2D(32, 32);
		clickable.cursorHover = new Texture2D(32, 32);
		boxObject.SetActive(true);
		EngineHost.Step();

		// "It is a cloudy and " comes before the link: point a little inside its first letter, mid-line.
		TextBoxCursorInfo at = box.GetCursorInfoForUnstyledCharIndex("It is a cloudy and ".Length);
		TextBoxLineInfo line = box.GetLineInfo(at.lineIndex);
		Vector3 local = new Vector3(box.boundsLeft + at.horizontalOffset + 0.05f, box.boundsTop + (line.top + line.bottom) * 0.5f, 0f);
		Input.mousePosition = camera.WorldToScreenPoint(boxObject.transform.TransformPoint(local));
		EngineHost.Step();
		Console.WriteLine("Cursor over the link: " + (Cursor.currentTexture == clickable.cursorHover ? "hover" : "normal"));

		Input.SetMouseButton(0, true);
		EngineHost.Step();
		Input.SetMouseButton(0, false);
		EngineHost.Step();

		Console.WriteLine("Passage shown:");
		Console.WriteLine(Text(box));
		Console.WriteLine("Quads in the mesh: " + mesh.mesh.vertexCount / 4);
	}

	/// <summary>
	/// TextBox keeps its text in a reused buffer and offers no reader, so the host looks at it directly.
	/// </summary>
	static string Text (TextBox box)
	{
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
		var buffer = (char[])typeof(TextBox).GetField("text", flags).GetValue(box);
		return new string(buffer, 0, (int)typeof(TextBox).GetField("textLength", flags).GetValue(box));
	}
}
