/*
 * Keeps an editable copy of the box's default text in a StringBuilder, with a TextBoxCursorInfo
 * recording where the caret sits. Clicks and arrow keys only ask the box for a new cursor info.
 * Typing, Backspace and Delete edit the builder, set and re-render the box, and only then
 * recompute the cursor from the fresh layout. PlaceCursor turns the cursor's line and horizontal
 * offset into bounds for a clipped element that draws the caret.
 */
using UnityEngine;
using System.Text;
using DrateVik.Clipping;
using DrateVik.EventSystem;

namespace DrateVik.TextBox.Examples
{
	public class ExampleTextEditor : MonoBehaviour, IPointerDownHandler
	{
		public ClippedElement cursorElement;

		TextBox box;

		TextBoxCursorInfo cursorInfo;

		StringBuilder text;

		void Awake ()
		{
			box = GetComponent<TextBox>();
			text = new StringBuilder(box.DefaultText);
		}

		void Update ()
		{
			if (Input.GetKeyDown(KeyCode.LeftArrow)) {
				// Left and right step the unstyled index, while up and down keep horizontalOffset
				// so the caret tries to stay in the same column on the neighbouring line.
				cursorInfo = box.GetCursorInfoForUnstyledCharIndex(cursorInfo.unstyledIndex - 1);
				PlaceCursor();
			}
			else if (Input.GetKeyDown(KeyCode.RightArrow)) {
				cursorInfo = box.GetCursorInfoForUnstyledCharIndex(cursorInfo.unstyledIndex + 1);
				PlaceCursor();
			}
			else if (Input.GetKeyDown(KeyCode.UpArrow)) {
				cursorInfo = box.GetCursorInfoForLine(cursorInfo.lineIndex - 1, cursorInfo.horizontalOffset);
				PlaceCursor();
			}
			else if (Input.GetKeyDown(KeyCode.DownArrow)) {
				cursorInfo = box.GetCursorInfoForLine(cursorInfo.lineIndex + 1, cursorInfo.horizontalOffset);
				PlaceCursor();
			}
			else if (Input.GetKeyDown(KeyCode.Backspace)) {
				// At index 0 there is nothing before the caret, so Backspace does nothing;
				// otherwise the preceding character is removed and the caret moves back one.
				if (cursorInfo.index > 0) {
					text.Remove(cursorInfo.index - 1, 1);
					box.SetText(text);
					box.RenderText();
					cursorInfo = box.GetCursorInfoForCharIndex(cursorInfo.index - 1);
					PlaceCursor();
				}
			}
			else if (Input.GetKeyDown(KeyCode.Delete)) {
				if (cursorInfo.index < text.Length) {
					text.Remove(cursorInfo.index, 1);
					box.SetText(text);
					box.RenderText();
					// Deleting at the caret leaves its index unchanged, but the cursor info is
					// rebuilt from the new layout.
					cursorInfo = box.GetCursorInfoForCharIndex(cursorInfo.index);
					PlaceCursor();
				}
			}
			else if (Input.anyKeyDown) {
				// inputString is empty for keys that produce no characters. Otherwise the caret
				// advances by the inserted length; for example, "ab" typed at index 5 leaves it at
				// 7.
				string input = Input.inputString;
				if (input.Length > 0) {
					text.Insert(cursorInfo.index, input);
					box.SetText(text);
					box.RenderText();
					cursorInfo = box.GetCursorInfoForCharIndex(cursorInfo.index + input.Length);
					PlaceCursor();
				}
			}
		}

		public void OnPointerDown (PointerEventData eventData)
		{
			cursorInfo = box.GetCursorInfoForPoint(eventData.point);
			PlaceCursor();
		}

		void PlaceCursor ()
		{
			cursorElement.gameObject.SetActive(true);
			var line = box.GetLineInfo(cursorInfo.lineIndex);
			// Worked example: a line with bottom -20 and top 0 gives halfSize 10 and a caret
			// center 10 below boundsTop, spanning the full line height.
			float halfSize = (line.top - line.bottom) * 0.5f;
			var bounds = cursorElement.ContentBounds;
			bounds.center.x = box.boundsLeft + cursorInfo.horizontalOffset;
			bounds.center.y = box.boundsTop + line.bottom + halfSize;
			bounds.extends.y = halfSize;
			cursorElement.ContentBounds = bounds;
		}
	}
}
