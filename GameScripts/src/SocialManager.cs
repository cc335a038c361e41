using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's bridge to VK through the page. Requests go out by Application.ExternalCall; the page
/// answers with SendMessage to this object, whose name it is given by SocialInit:
/// OnUserInfo("id|name|photo") for the player, OnFriendsInfo with one "id|name|photo" line per
/// friend, lines split by '\n'.
/// </summary>
public class SocialManager : MonoBehaviour
{
	public static SocialManager Instance;
	public bool IsLoaded;
	public string UserId;
	public Dictionary<string, SocialData> SocialData = new Dictionary<string, SocialData>();

	void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void Start()
	{
		Application.ExternalCall("SocialInit", gameObject.name);
	}

	public static void PostToWall(string message)
	{
		Application.ExternalCall("PostToWall", message);
	}

	public static void PostToWallUid(string uid, string attachment, string message)
	{
		Application.ExternalCall("PostToWallUid", uid, attachment, message);
	}

	public static void InviteFriends()
	{
		Application.ExternalCall("InviteFriends");
	}

	public static void GetFriendsInfo()
	{
		Application.ExternalCall("GetFriendsInfo");
	}

	public void OnUserInfo(string data)
	{
		string[] f = data.Split('|');
		SocialData user = new SocialData();
		user.ViewerId = f[0];
		user.FormatName = f[1];
		user.Photo = f[2];
		SocialData[user.ViewerId] = user;
		UserId = user.ViewerId;
		IsLoaded = true;
	}

	/// <summary>
	/// Fills Global.frends_* with as many friends as they hold and clears the rest.
	/// </summary>
	public void OnFriendsInfo(string data)
	{
		string[] lines = data.Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
		Global.frends_num = System.Math.Min(lines.Length, Global.frends_id.Length);
		for (int i = 0; i < Global.frends_id.Length; i++)
		{
			string[] f = i < Global.frends_num ? lines[i].Split('|') : new string[3];
			Global.frends_id[i] = f[0];
			Global.frends_name[i] = f[1];
			Global.frends_foto[i] = f[2];
		}
	}
}
