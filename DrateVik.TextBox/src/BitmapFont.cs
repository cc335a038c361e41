using System.Collections.Generic;
using UnityEngine;

namespace DrateVik.TextBox
{
	/// <summary>
	/// The glyphs of a font texture, looked up by character. A character the font lacks is drawn as
	/// its '?' glyph.
	/// </summary>
	public class BitmapFont
	{
		Dictionary<char, BitmapFontChar> chars = new Dictionary<char, BitmapFontChar>();

		BitmapFontChar missing;

		/// <summary>
		/// Lays the characters out as a grid of equal cells over the whole texture, row by row from
		/// the top left; e.g. 95 characters make a 10 by 10 grid. Without characters it holds ASCII
		/// 32 to 126.
		/// </summary>
		public BitmapFont (float glyphWidth, float glyphHeight, string characters = null)
		{
			if (characters == null) {
				char[] ascii = new char[95];
				for (int i = 0; i < ascii.Length; i++) {
					ascii[i] = (char)(32 + i);
				}
				characters = new string(ascii);
			}

			int columns = (int)System.Math.Ceiling(System.Math.Sqrt(characters.Length));
			int rows = (characters.Length + columns - 1) / columns;
			for (int i = 0; i < characters.Length; i++) {
				int column = i % columns, row = i / columns;
				BitmapFontChar c;
				c.uMin = column / (float)columns;
				c.uMax = (column + 1) / (float)columns;
				c.vMax = 1f - row / (float)rows;
				c.vMin = 1f - (row + 1) / (float)rows;
				c.xOffset = c.yOffset = 0f;
				c.width = c.advance = glyphWidth;
				c.height = glyphHeight;
				chars[characters[i]] = c;
			}
			chars.TryGetValue('?', out missing);
		}

		public BitmapFontChar this[char id] {
			get {
				BitmapFontChar c;
				return chars.TryGetValue(id, out c) ? c : missing;
			}
		}
	}

	/// <summary>
	/// One glyph: its rectangle in the texture (uv), its quad relative to the pen (xOffset to the
	/// right, yOffset up from the line's top, then width and height going down) and how far the pen
	/// moves after it, all in font units at scale 1.
	/// </summary>
	public struct BitmapFontChar
	{
		public float uMin, uMax, vMin, vMax;

		public float xOffset, yOffset, width, height;

		public float advance;
	}

	/// <summary>
	/// What a TextBox hands a renderer for one visible glyph.
	/// </summary>
	public struct CharMetaData
	{
		public BitmapFont font;

		public char id;

		public Color color;

		public float scale;

		/// <summary>
		/// The glyph's pen position from the box's top left corner, y negative downward.
		/// </summary>
		public Vector2 positionInBox;
	}

	public enum CylinderRevolveAxis
	{
		X,
		Y
	}
}
