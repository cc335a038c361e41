namespace DrateVik.TextBox
{
	/// <summary>
	/// A caret position in a TextBox, in front of the visible character at unstyledIndex.
	/// </summary>
	public struct TextBoxCursorInfo
	{
		/// <summary>
		/// Index into the raw markup text, right after the previous visible character.
		/// </summary>
		public int index;

		/// <summary>
		/// Index among the visible characters only; line breaks count, markup does not.
		/// </summary>
		public int unstyledIndex;

		public int lineIndex;

		/// <summary>
		/// Distance from the box's left bound.
		/// </summary>
		public float horizontalOffset;
	}

	/// <summary>
	/// A line's vertical extent relative to the box's top bound, negative downward.
	/// </summary>
	public struct TextBoxLineInfo
	{
		public float top, bottom;
	}
}
