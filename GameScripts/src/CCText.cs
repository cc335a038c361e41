using DrateVik.TextBox;

/// <summary>
/// The text label of every game screen: a TextBox whose Text sets and renders its text at once.
/// </summary>
public class CCText : TextBox
{
	string text;

	public string Text
	{
		get { return text; }
		set
		{
			text = value;
			SetText(text);
			RenderText();
		}
	}
}
