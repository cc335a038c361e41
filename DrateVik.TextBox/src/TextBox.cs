using System.Text;
using UnityEngine;

namespace DrateVik.TextBox
{
	/// <summary>
	/// Lays out marked-up text in lines within its width and hands the glyphs to the
	/// TextMeshRenderer children. Markup: a style tag such as &lt;!&gt; from styles, a meta tag
	/// &lt;#key&gt; marking a link, and &lt;/&gt; closing the innermost open tag; an unclosed tag
	/// runs to the end, and any other &lt; is plain text.
	/// </summary>
	public class TextBox : MonoBehaviour
	{
		/// <summary>
		/// Shown from Start unless a text was set before.
		/// </summary>
		public string DefaultText = "";

		public BitmapFont font;

		/// <summary>
		/// Lines wrap at spaces before they grow wider than this.
		/// </summary>
		public float width = 10f;

		/// <summary>
		/// Height of a line at scale 1; a line is as high as its largest scale needs.
		/// </summary>
		public float lineHeight = 1f;

		/// <summary>
		/// Colour of text outside any style tag, which has scale 1.
		/// </summary>
		public Color color = Color.white;

		public TextBoxStyle[] styles = {
			new TextBoxStyle { tag = '?' },
			new TextBoxStyle { tag = '!' },
			new TextBoxStyle { tag = 'm' },
			new TextBoxStyle { tag = 'd' }
		};

		/// <summary>
		/// The layout's top left corner in local space; x grows to the right, y is negative
		/// downward.
		/// </summary>
		public float boundsLeft, boundsTop;

		/// <summary>
		/// A visible character (line breaks included) and where it was laid out. One more entry
		/// than there are characters holds the caret position after the last one.
		/// </summary>
		struct LaidOutChar
		{
			public char id;

			public int rawIndex, line, meta;

			public float x, advance, scale;

			public Color color;
		}

		char[] text = new char[64];

		int textLength;

		bool hasText;

		LaidOutChar[] chars = new LaidOutChar[65];

		int charCount, lineCount = 1;

		float[] lineTop = new float[8], lineBottom = new float[8];

		/// <summary>
		/// Where each meta tag's key (with its '#') sits in the text, as rendered.
		/// </summary>
		int[] metaStart = new int[8], metaLength = new int[8];

		int metaCount;

		/// <summary>
		/// Open tags, innermost last: a style index, or -1 - n for the meta tag n.
		/// </summary>
		int[] openTags = new int[8];

		void Start ()
		{
			if (!hasText) {
				SetText(DefaultText);
				RenderText();
			}
		}

		public void SetText (string value)
		{
			Reserve(value.Length);
			value.CopyTo(0, text, 0, value.Length);
		}

		/// <summary>
		/// Copies the characters into a reused buffer, so no string is allocated.
		/// </summary>
		public void SetText (StringBuilder value)
		{
			Reserve(value.Length);
			value.CopyTo(0, text, 0, value.Length);
		}

		void Reserve (int length)
		{
			hasText = true;
			textLength = length;
			if (text.Length < length) {
				text = new char[length * 2];
				chars = new LaidOutChar[length * 2 + 1];
			}
		}

		public void RenderText ()
		{
			Parse();
			Layout();

			int glyphCount = 0;
			for (int i = 0; i < charCount; i++) {
				if (chars[i].id > ' ') {
					glyphCount++;
				}
			}

			CharMetaData meta;
			meta.font = font;
			Vector2 offset = new Vector2(boundsLeft, boundsTop);
			TextMeshRenderer[] renderers = GetComponentsInChildren<TextMeshRenderer>();
			for (int r = 0; r < renderers.Length; r++) {
				renderers[r].glyphCount = glyphCount;
				renderers[r].Prepare();
				for (int i = 0; i < charCount; i++) {
					// Spaces and line breaks take room but draw nothing.
					if (chars[i].id <= ' ') {
						continue;
					}
					meta.id = chars[i].id;
					meta.color = chars[i].color;
					meta.scale = chars[i].scale;
					// Glyphs of all scales stand on the line's bottom.
					meta.positionInBox.x = chars[i].x;
					meta.positionInBox.y = lineBottom[chars[i].line] + lineHeight * chars[i].scale;
					renderers[r].Add(meta, offset);
				}
				renderers[r].WriteMesh();
			}
		}

		/// <summary>
		/// Strips the markup, giving each visible character its colour, scale and innermost meta
		/// tag.
		/// </summary>
		void Parse ()
		{
			charCount = metaCount = 0;
			int depth = 0, meta = -1;
			Color currentColor = color;
			float scale = 1f;
			for (int i = 0; i < textLength; i++) {
				char c = text[i];
				int end = c == '<' ? System.Array.IndexOf(text, '>', i + 1, textLength - i - 1) : -1;
				if (end > i + 1) {
					char tag = text[i + 1];
					int style = FindStyle(tag);
					bool isTag = true;
					if (tag == '/' && end == i + 2) {
						if (depth > 0) {
							depth--;
						}
					}
					else if (style >= 0 && end == i + 2) {
						Push(ref depth, style);
					}
					else if (tag == '#') {
						if (metaCount == metaStart.Length) {
							System.Array.Resize(ref metaStart, metaCount * 2);
							System.Array.Resize(ref metaLength, metaCount * 2);
						}
						metaStart[metaCount] = i + 1;
						metaLength[metaCount] = end - i - 1;
						Push(ref depth, -1 - metaCount);
						metaCount++;
					}
					else {
						isTag = false;
					}

					if (isTag) {
						// The innermost open style and meta tag apply from here on.
						currentColor = color;
						scale = 1f;
						meta = -1;
						bool styled = false;
						for (int d = depth - 1; d >= 0; d--) {
							if (openTags[d] < 0) {
								if (meta < 0) {
									meta = -1 - openTags[d];
								}
							}
							else if (!styled) {
								styled = true;
								currentColor = styles[openTags[d]].color;
								scale = styles[openTags[d]].scale;
							}
						}
						i = end;
						continue;
					}
				}

				chars[charCount].id = c;
				chars[charCount].rawIndex = i;
				chars[charCount].meta = meta;
				chars[charCount].color = currentColor;
				chars[charCount].scale = scale;
				chars[charCount].advance = c == '\n' ? 0f : font[c].advance * scale;
				charCount++;
			}
		}

		int FindStyle (char tag)
		{
			for (int s = 0; s < styles.Length; s++) {
				if (styles[s].tag == tag) {
					return s;
				}
			}
			return -1;
		}

		void Push (ref int depth, int tag)
		{
			if (depth == openTags.Length) {
				System.Array.Resize(ref openTags, depth * 2);
			}
			openTags[depth++] = tag;
		}

		/// <summary>
		/// Places the characters in lines. A character that would end past the width moves to a
		/// new line, taking the rest of its word with it; a word wider than the box is broken.
		/// </summary>
		void Layout ()
		{
			int line = 0, lastSpace = -1;
			float x = 0f;
			for (int i = 0; i < charCount; i++) {
				char c = chars[i].id;
				if (c != ' ' && c != '\n' && x > 0f && x + chars[i].advance > width) {
					line++;
					x = 0f;
					for (int j = lastSpace + 1; lastSpace >= 0 && j < i; j++) {
						chars[j].line = line;
						chars[j].x = x;
						x += chars[j].advance;
					}
					lastSpace = -1;
				}
				chars[i].line = line;
				chars[i].x = x;
				x += chars[i].advance;
				if (c == ' ') {
					lastSpace = i;
				}
				else if (c == '\n') {
					line++;
					x = 0f;
					lastSpace = -1;
				}
			}
			chars[charCount].line = line;
			chars[charCount].x = x;
			chars[charCount].rawIndex = textLength;
			lineCount = line + 1;

			if (lineTop.Length < lineCount) {
				lineTop = new float[lineCount * 2];
				lineBottom = new float[lineCount * 2];
			}
			for (int l = 0; l < lineCount; l++) {
				lineBottom[l] = 0f;
			}
			// lineBottom first collects each line's largest scale; an empty last line has scale 1.
			for (int i = 0; i < charCount; i++) {
				if (chars[i].scale > lineBottom[chars[i].line]) {
					lineBottom[chars[i].line] = chars[i].scale;
				}
			}
			float top = 0f;
			for (int l = 0; l < lineCount; l++) {
				lineTop[l] = top;
				top -= lineHeight * (lineBottom[l] > 0f ? lineBottom[l] : 1f);
				lineBottom[l] = top;
			}
		}

		/// <summary>
		/// The key (with its '#') of the innermost meta tag around the character under the point,
		/// or "" when there is none.
		/// </summary>
		public string GetInnermostMetaTag (Vector3 worldPoint)
		{
			Vector3 p = transform.InverseTransformPoint(worldPoint);
			float x = p.x - boundsLeft, y = p.y - boundsTop;
			for (int i = 0; i < charCount; i++) {
				LaidOutChar c = chars[i];
				if (c.meta >= 0 && x >= c.x && x < c.x + c.advance &&
					y <= lineTop[c.line] && y > lineBottom[c.line]
				) {
					return new string(text, metaStart[c.meta], metaLength[c.meta]);
				}
			}
			return "";
		}

		/// <summary>
		/// The caret at a raw text index; the index is kept, clamped to the text.
		/// </summary>
		public TextBoxCursorInfo GetCursorInfoForCharIndex (int index)
		{
			index = Mathf.Clamp(index, 0, textLength);
			int i = 0;
			while (i < charCount && chars[i].rawIndex < index) {
				i++;
			}
			TextBoxCursorInfo info = GetCursorInfo(i);
			info.index = index;
			return info;
		}

		public TextBoxCursorInfo GetCursorInfoForUnstyledCharIndex (int unstyledIndex)
		{
			return GetCursorInfo(Mathf.Clamp(unstyledIndex, 0, charCount));
		}

		/// <summary>
		/// The caret position in the line closest to the horizontal offset.
		/// </summary>
		public TextBoxCursorInfo GetCursorInfoForLine (int line, float horizontalOffset)
		{
			line = Mathf.Clamp(line, 0, lineCount - 1);
			int best = -1;
			float bestDistance = 0f;
			for (int i = 0; i <= charCount; i++) {
				if (chars[i].line == line) {
					float distance = Mathf.Abs(chars[i].x - horizontalOffset);
					if (best < 0 || distance < bestDistance) {
						best = i;
						bestDistance = distance;
					}
				}
			}
			return GetCursorInfo(best);
		}

		public TextBoxCursorInfo GetCursorInfoForPoint (Vector3 worldPoint)
		{
			Vector3 p = transform.InverseTransformPoint(worldPoint);
			float y = p.y - boundsTop;
			int line = 0;
			while (line < lineCount - 1 && y <= lineBottom[line]) {
				line++;
			}
			return GetCursorInfoForLine(line, p.x - boundsLeft);
		}

		public TextBoxLineInfo GetLineInfo (int line)
		{
			line = Mathf.Clamp(line, 0, lineCount - 1);
			TextBoxLineInfo info;
			info.top = lineTop[line];
			info.bottom = lineBottom[line];
			return info;
		}

		TextBoxCursorInfo GetCursorInfo (int unstyledIndex)
		{
			TextBoxCursorInfo info;
			// Right after the previous visible character, so typing there continues its style.
			info.index = unstyledIndex == 0 ? 0 : chars[unstyledIndex - 1].rawIndex + 1;
			info.unstyledIndex = unstyledIndex;
			info.lineIndex = chars[unstyledIndex].line;
			info.horizontalOffset = chars[unstyledIndex].x;
			return info;
		}
	}

	/// <summary>
	/// Colour and scale of the text inside the style tag &lt;tag&gt;.
	/// </summary>
	[System.Serializable]
	public class TextBoxStyle
	{
		public char tag;

		public Color color = Color.white;

		public float scale = 1f;
	}
}
