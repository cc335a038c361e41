// Tests of DrateVik.TextBox, each run through the real classes in the engine stand-in's loop.
using UnityEngine;
using Xunit;
using DrateVik.Clipping;
using DrateVik.TextBox;
using DrateVik.TextBox.Examples;

public class TextBoxTests
{
	[Fact]
	public void MarkedUpTextLandsInTheFlatMesh ()
	{
		EngineHost.Reset();
		TextBox box = Scene.Box(12f);
		TextMeshRenderer r = Scene.Renderer<TextMeshRenderer>(box);
		box.gameObject.SetActive(true);
		box.SetText("a <m>bc</> <?><#link>de</></> f\ng");
		box.RenderText();
		Vector3[] v = Scene.Mesh(r).vertices;
		Color[] c = Scene.Mesh(r).colors;
		Assert.Equal("abcdefg", Scene.Glyphs(r));
		// Quad k starts at vertex 4k; its width is the glyph's scale.
		Assert.Equal(Color.white, c[0]);
		Assert.Equal(1f, v[1].x - v[0].x);
		Assert.Equal(new Color(0f, 1f, 0f, 1f), c[4]);
		Assert.Equal(1.5f, v[5].x - v[4].x);
		Assert.Equal(Scene.Blue, c[12]);
		Assert.Equal(2f, v[13].x - v[12].x);
		// Every glyph stands on the bottom of its line, which is as high as its largest scale.
		Assert.Equal(-2f, v[2].y);
		Assert.Equal(-2f, v[14].y);
		// "\n" starts g at the left of the next line.
		Assert.True(v[24] == new Vector3(0f, -2f, 0f));
		Assert.Equal("#link", box.GetInnermostMetaTag(Scene.At(box, 5)));
		Assert.Equal("", box.GetInnermostMetaTag(Scene.At(box, 0)));

		// The word that would end past the width moves whole to the next line.
		box.SetText("aaaa bbbb cccc");
		box.RenderText();
		v = Scene.Mesh(r).vertices;
		Assert.True(v[28] == new Vector3(8f, 0f, 0f));
		Assert.True(v[32] == new Vector3(0f, -1f, 0f));

		// "</>" closes the innermost tag; an unclosed tag runs to the end.
		box.SetText("<?>a<!>b</>c</>d<!>e");
		box.RenderText();
		c = Scene.Mesh(r).colors;
		Assert.Equal(new[] { Scene.Blue, Scene.Red, Scene.Blue, Color.white, Scene.Red }, new[] { c[0], c[4], c[8], c[12], c[16] });
	}

	[Fact]
	public void CylinderBendsGlyphsAroundXOrY ()
	{
		EngineHost.Reset();
		TextBox box = Scene.Box(12f, "a<?>b</>\ncd");
		TextMeshRenderer flat = Scene.Renderer<TextMeshRenderer>(box);
		TextMeshCylinderRenderer cylinder = Scene.Renderer<TextMeshCylinderRenderer>(box);
		cylinder.radius = 10f;
		box.gameObject.SetActive(true);
		EngineHost.Step();
		Vector3[] f = Scene.Mesh(flat).vertices, v = Scene.Mesh(cylinder).vertices;
		Assert.Equal(16, v.Length);
		for (int i = 0; i < v.Length; i++) {
			Assert.Equal(f[i].x, v[i].x, 4);
			Assert.Equal(10f, new Vector2(v[i].y, v[i].z).magnitude, 4);
		}
		// Laid out as flat, b at scale 2; the glyph's height becomes an arc of the same length.
		Assert.Equal(1f, (v[0] - v[3]).magnitude, 3);

		cylinder.revolveAxis = CylinderRevolveAxis.Y;
		box.RenderText();
		v = Scene.Mesh(cylinder).vertices;
		for (int i = 0; i < v.Length; i++) {
			Assert.Equal(f[i].y, v[i].y, 4);
			Assert.Equal(10f, new Vector2(v[i].x, v[i].z).magnitude, 4);
		}
		Assert.Equal(1f, (v[0] - v[1]).magnitude, 3);

		// Settings on the parent win over the renderer's own values.
		TextBox other = Scene.Box(12f, "ab\ncd");
		TextMeshCylinderSettings settings = other.gameObject.AddComponent<TextMeshCylinderSettings>();
		settings.radius = 5f;
		settings.revolveAxis = CylinderRevolveAxis.Y;
		TextMeshCylinderRenderer bent = Scene.Renderer<TextMeshCylinderRenderer>(other);
		bent.radius = 10f;
		other.gameObject.SetActive(true);
		EngineHost.Step();
		foreach (Vector3 p in Scene.Mesh(bent).vertices) {
			Assert.Equal(5f, new Vector2(p.x, p.z).magnitude, 4);
		}
	}

	[Fact]
	public void HoveredLinkSwitchesCursorAndClickShowsItsPassage ()
	{
		EngineHost.Reset();
		Scene.Camera();
		TextBox box = Scene.Box(10f, "", 0.2f);
		TextMeshRenderer r = Scene.Renderer<TextMeshRenderer>(box);
		ClickableExample clickable = box.gameObject.AddComponent<ClickableExample>();
		clickable.cursorNormal = new Texture2D(32, 32);
		clickable.cursorHover = new Texture2D(32, 32);
		clickable.clipBox = new GameObject("Clip").AddComponent<ClipBox>();
		box.gameObject.SetActive(true);
		EngineHost.Step();
		string begin = Scene.Glyphs(r);
		Assert.StartsWith("Itisacloudyandmoonlessnight.", begin);
		Assert.Same(clickable.cursorNormal, Cursor.currentTexture);

		int moonless = "It is a cloudy and ".Length;
		Scene.Point(box, moonless);
		Assert.Same(clickable.cursorHover, Cursor.currentTexture);
		Scene.Point(box, 0);
		Assert.Same(clickable.cursorNormal, Cursor.currentTexture);
		Scene.Click();
		Assert.Equal(begin, Scene.Glyphs(r));

		Scene.Point(box, moonless);
		clickable.clipBox.ViewportOffsetFactor = new Vector2(0f, 1f);
		Scene.Click();
		string moon = Scene.Glyphs(r);
		Assert.StartsWith("Imighthavelikedthemoononce,", moon);
		Assert.EndsWith("Idon'twanttothinkaboutthis.", moon);
		Assert.True(clickable.clipBox.ViewportOffsetFactor == Vector2.zero);
	}

	[Fact]
	public void EditorPlacesCaretMovesAndEdits ()
	{
		EngineHost.Reset();
		Scene.Camera();
		TextBox box = Scene.Box(12f, "ab<!>cd</>ef\nghijkl");
		TextMeshRenderer r = Scene.Renderer<TextMeshRenderer>(box);
		ClipBox clip = new GameObject("Clip").AddComponent<ClipBox>();
		clip.viewportSize = new Vector2(20f, 20f);
		var caret = new GameObject("Caret");
		caret.transform.SetParent(clip.transform, false);
		caret.SetActive(false);
		ExampleTextEditor editor = box.gameObject.AddComponent<ExampleTextEditor>();
		editor.cursorElement = caret.AddComponent<ClippedElement>();
		box.gameObject.SetActive(true);
		EngineHost.Step();
		// The clip box's content starts at (-10, 10); lines are 1 high, so line n's middle is 0.5 + n below.
		void Caret (float x, int line)
		{
			Vector3 p = caret.transform.localPosition;
			Assert.True(caret.activeSelf && p == new Vector3(-10f + x, 9.5f - line, 0f), p.ToString());
		}

		Scene.Point(box, 1);
		Scene.Click();
		Caret(1f, 0);
		// At the line's start the caret lies on the viewport's left edge and stays shown.
		Scene.Press(KeyCode.LeftArrow);
		Caret(0f, 0);
		for (int i = 0; i < 3; i++) Scene.Press(KeyCode.RightArrow);
		Caret(3f, 0);
		Scene.Type("X");
		Assert.Equal("abcXdefghijkl", Scene.Glyphs(r));
		// Typed after c, inside its style tag.
		Assert.Equal(Scene.Red, Scene.Mesh(r).colors[12]);
		Caret(4f, 0);
		Scene.Press(KeyCode.Backspace);
		Assert.Equal("abcdefghijkl", Scene.Glyphs(r));
		Caret(3f, 0);
		Scene.Press(KeyCode.Delete);
		Assert.Equal("abcefghijkl", Scene.Glyphs(r));
		Caret(3f, 0);
		Scene.Press(KeyCode.DownArrow);
		Caret(3f, 1);
		Scene.Type("Y");
		Assert.Equal("abcefghiYjkl", Scene.Glyphs(r));
		Scene.Press(KeyCode.UpArrow);
		Caret(4f, 0);
		// Back over the closing tag: typing there continues the style of the character before.
		Scene.Press(KeyCode.LeftArrow);
		Caret(3f, 0);
		Scene.Type("Z");
		Assert.Equal("abcZefghiYjkl", Scene.Glyphs(r));
		Assert.Equal(Scene.Red, Scene.Mesh(r).colors[12]);
	}

	[Fact]
	public void TimerKeepsDefaultTextAndAppendsGroupedMilliseconds ()
	{
		EngineHost.Reset();
		TextBox box = Scene.Box(30f, "Time: ");
		TextMeshRenderer r = Scene.Renderer<TextMeshRenderer>(box);
		box.gameObject.AddComponent<TimerExample>().timerBox = box;
		box.gameObject.SetActive(true);
		EngineHost.Step(0.5f);
		Assert.Equal("Time:500.00", Scene.Glyphs(r));
		EngineHost.Step(1000f);
		Assert.Equal("Time:1,000,500.00", Scene.Glyphs(r));
	}

	[Fact]
	public void ClippingShowsFrameRateAndMovesToRandomTargets ()
	{
		EngineHost.Reset();
		Random.InitState(1);
		TextBox box = Scene.Box(60f);
		TextMeshRenderer r = Scene.Renderer<TextMeshRenderer>(box);
		box.gameObject.SetActive(true);
		var g = new GameObject("Moving");
		g.SetActive(false);
		g.transform.localPosition = new Vector3(0f, 0f, 3f);
		ClippingExample clipping = g.AddComponent<ClippingExample>();
		clipping.frameRateBox = box;
		g.SetActive(true);

		EngineHost.Run(10, 0.01f);
		Assert.StartsWith("Youraverageframerateis100.00.Thisscenehasbeenrunningfor0.10seconds.", Scene.Glyphs(r));
		Assert.Equal(Scene.Red, Scene.Mesh(r).colors[4 * 22]);

		// It rests until the progress climbs above zero, then slerps to its target, where the next wait begins.
		Vector3 start = g.transform.localPosition;
		float speed = clipping.transitionSpeed;
		EngineHost.Step(-clipping.transitionProgress / speed - 0.05f);
		Assert.True(g.transform.localPosition == start);
		EngineHost.Step(0.55f / speed);
		Vector3 mid = g.transform.localPosition;
		EngineHost.Step(0.6f / speed);
		Vector3 end = g.transform.localPosition;
		Assert.InRange(clipping.transitionProgress, -5f, -2f);
		Assert.InRange(end.x, -2f, 2f);
		Assert.InRange(end.y, -2f, 2f);
		Assert.InRange(end.z, 0f, 4f);
		Assert.True(mid != start && (end - mid).magnitude < (end - start).magnitude);
	}
}
