/// <summary>
/// What the page tells of one VK user.
/// </summary>
public class SocialData
{
	public string ViewerId;
	public string FormatName;
	public string Photo;
}
