// Builds the host's part of a scene for the tests: a camera with the pointer dispatcher, a box with a plain font,
// and ways to read its mesh and to point, click and type.
using System.Text;
using UnityEngine;
using DrateVik.EventSystem;
using DrateVik.TextBox;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static partial class Scene
{
	public static readonly Color Blue = new Color(0f, 0f, 1f, 1f), Red = new Color(1f, 0f, 0f, 1f);

	public static Camera Camera ()
	{
		var g = new GameObject("Camera") { tag = "MainCamera" };
		g.transform.position = new Vector3(0f, 0f, -10f);
		g.AddComponent<PointerEventDispatcher>();
		return g.AddComponent<Camera>();
	}

	/// <summary>
	/// An inactive box (activate it once its fields are set) with its layout's top left at (-width / 2, 2) in the
	/// world, glyphs of the given size and a collider over 4 units of height. Styles: ? blue at scale 2,
	/// ! red, m at 1.5, d at 0.5.
	/// </summary>
	public static TextBox Box (float width, string text = "", float size = 1f)
	{
		var g = new GameObject("Box");
		g.SetActive(false);
		g.transform.position = new Vector3(-width * 0.5f, 2f, 0f);
		TextBox box = g.AddComponent<TextBox>();
		box.font = new BitmapFont(size, size);
		box.lineHeight = size;
		box.width = width;
		box.DefaultText = text;
		box.styles[0].color = Blue;
		box.styles[0].scale = 2f;
		box.styles[1].color = Red;
		box.styles[2].color = new Color(0f, 1f, 0f, 1f);
		box.styles[2].scale = 1.5f;
		box.styles[3].color = new Color(1f, 1f, 0f, 1f);
		box.styles[3].scale = 0.5f;
		BoxCollider c = g.AddComponent<BoxCollider>();
		c.center = new Vector3(width * 0.5f, -2f, 0f);
		c.size = new Vector3(width, 4f, 0.1f);
		return box;
	}

	public static T Renderer<T> (TextBox box) where T : TextMeshRenderer
	{
		var g = new GameObject("Mesh");
		g.transform.SetParent(box.transform, false);
		return g.AddComponent<T>();
	}

	public static Mesh Mesh (Component renderer) { return renderer.GetComponent<MeshFilter>().mesh; }

	/// <summary>
	/// The characters drawn, one per quad, read back from each quad's top left uv in the font's 10 by 10 grid.
	/// </summary>
	public static string Glyphs (Component renderer)
	{
		var s = new StringBuilder();
		Vector2[] uv = Mesh(renderer).uv;
		for (int i = 0; i < uv.Length; i += 4) {
			s.Append((char)(32 + Mathf.RoundToInt((1f - uv[i].y) * 10f) * 10 + Mathf.RoundToInt(uv[i].x * 10f)));
		}
		return s.ToString();
	}

	/// <summary>
	/// A hair right of the caret place in front of the visible character, halfway down its line.
	/// </summary>
	public static Vector3 At (TextBox box, int unstyledIndex)
	{
		TextBoxCursorInfo c = box.GetCursorInfoForUnstyledCharIndex(unstyledIndex);
		TextBoxLineInfo line = box.GetLineInfo(c.lineIndex);
		return box.transform.TransformPoint(new Vector3(
			box.boundsLeft + c.horizontalOffset + 0.05f, box.boundsTop + (line.top + line.bottom) * 0.5f, 0f
		));
	}

	public static void Point (TextBox box, int unstyledIndex)
	{
		Input.mousePosition = UnityEngine.Camera.main.WorldToScreenPoint(At(box, unstyledIndex));
		EngineHost.Step();
	}

	public static void Type (string text)
	{
		Input.inputString = text;
		EngineHost.Step();
	}
}
