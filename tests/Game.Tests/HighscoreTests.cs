using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// Highscore on the web, against the highscore server on 127.0.0.1 and the page through SocialManager.
/// Highscore on Android, with the AdMob, Google Play and Java plug-in stand-ins.
/// </summary>
public class HighscoreTests
{
	/// <summary>
	/// Presses the left button at a point in GUI space (top-left origin) for one frame and releases it the next.
	/// </summary>
	static void ClickGui (float x, float y)
	{
		Input.mousePosition = new Vector3(x, Screen.height - y, 0f);
		Input.SetMouseButton(0, true);
		EngineHost.Step();
		Input.SetMouseButton(0, false);
		EngineHost.Step();
	}

	/// <summary>
	/// Steps frames while a request is on its way, until done holds.
	/// </summary>
	static void Until (Func<bool> done)
	{
		for (int i = 0; i < 500 && !done(); i++) {
			EngineHost.Step();
			Thread.Sleep(5);
		}
		Assert.True(done());
	}

	static string Title () => GUI.drawn.FirstOrDefault(i => i.kind == "Window")?.text;

	static string[] Drawn (string kind) => GUI.drawn.SkipWhile(i => i.kind != "Window").Where(i => i.kind == kind).Select(i => i.text).ToArray();

	static string Labels () => string.Join(" ", Drawn("Label"));

	static int FreePort ()
	{
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	/// <summary>
	/// Another player's game posting its score, as Highscore posts it.
	/// </summary>
	static void Seed (string url, string id, int score)
	{
		string photo = "http://vk.example/" + id + ".jpg";
		string hash = Convert.ToHexStringLower(MD5.HashData(Encoding.ASCII.GetBytes(id + photo + score + "0" + "1" + "YOUR_SECRET_KEY")));
		var form = new FormUrlEncodedContent(new System.Collections.Generic.Dictionary<string, string> {
			["vk_id"] = id, ["vk_name"] = "p" + id, ["vk_photo"] = photo, ["monet"] = "0", ["visits"] = "1", ["score"] = score.ToString(), ["hash"] = hash });
		using var client = new HttpClient();
		Assert.Equal("done", client.PostAsync(url + "postscore.php", form).Result.Content.ReadAsStringAsync().Result);
	}

	[Fact]
	public void WebTableIsFetchedPagedAndPostedGiftsGoToFriendsAndSelf ()
	{
		Scene.New();
		int port = FreePort();
		string url = "http://127.0.0.1:" + port + "/";
		using var server = HighscoreServer.Server.Start(port, "YOUR_SECRET_KEY");
		for (int i = 1; i <= 6; i++) Seed(url, i.ToString(), i * 10);
		GameObject social = Scene.Add("SocialManager", null, default(Vector3), typeof(SocialManager));
		Highscore h = Scene.Add<Highscore>("Highscore");
		h.avatar = Scene.Add("avatar");
		h.hero_icon = new[] { new Texture2D(8, 8) };
		h.GetHighscoreUrl = url + "gethighscore.php";
		h.PostScoreUrl = url + "postscore.php";
		EngineHost.Run(2);
		Assert.Contains("SocialInit(SocialManager)", Application.externalCalls);

		// The page answers with the player: name and photo are shown.
		social.SendMessage("OnUserInfo", "7|Me|http://vk.example/me.jpg");
		Until(() => GUI.drawn.Any(i => i.kind == "Texture" && i.rect.Equals(new Rect(10f, Screen.height - 190, 48f, 48f))));
		Assert.Contains(GUI.drawn, i => i.text == "Me: 0 points");
		Assert.Equal("7", Global.vk_id);

		// Leaderboard button: the table fetched at Start, five rows a page.
		ClickGui(50, Screen.height - 15);
		Until(() => Title() == Global.str_windows && Drawn("Label").Length == 15);
		Assert.Equal("1 p6 60 2 p5 50 3 p4 40 4 p3 30 5 p2 20", Labels());
		ClickGui(265, 365);
		Assert.Equal("6 p1 10", Labels());
		ClickGui(535, 365);
		Assert.Equal("1 p6 60 2 p5 50 3 p4 40 4 p3 30 5 p2 20", Labels());

		// A win posts the score with its hash and fetches the table again.
		Global.num_score = 100;
		Global.star_send = true;
		Until(() => Labels().StartsWith("1 Me 100 2 p6 60"));
		Assert.False(Global.star_send);

		// A post under a wrong key is refused; the error is the window's title.
		h.secretKey = "another key";
		Global.num_score = 500;
		Global.star_send = true;
		Until(() => Title() == "There was an error posting the high score");
		Assert.StartsWith("1 Me 100 ", Labels());

		// Gift shop: eight gifts; a gift costs 0 (podarok_cost is never filled), so any opens the friends chooser.
		ClickGui(50, Screen.height - 40);
		Until(() => Drawn("Button").Count(t => t == "Купить за 0") == 8);
		Assert.Equal("Подарки. У вас монет: 0", Title());
		ClickGui(270, 335);
		Assert.Equal(Global.str_shop_frends_priz, Title());
		Assert.Contains("GetFriendsInfo()", Application.externalCalls);
		social.SendMessage("OnFriendsInfo", "11|Ann|http://vk.example/a.jpg\n12|Bob|http://vk.example/b.jpg");
		Until(() => GUI.drawn.Count(i => i.kind == "Texture") == 3);
		ClickGui(270, 80);
		ClickGui(310, 360);
		Assert.Equal(new[] { "PostToWallUid(12,photo-00000000_000000006,Дарю тебе подарок!)", "PostToWallUid(7,photo-00000000_000000006,Дарю тебе подарок!)" },
			Application.externalCalls.Where(c => c.StartsWith("PostToWallUid")));
	}

	[Fact]
	public void AndroidBannersAdsGooglePlayAndTheQuitDialog ()
	{
		Scene.New();
		Application.platform = RuntimePlatform.Android;
		Application.loadedLevelName = "start_menu";
		Highscore h = Scene.Add<Highscore>("Highscore");
		h.avatar = Scene.Add("avatar");
		GameObject leader = Scene.Add("leader", null, default(Vector3), typeof(SpriteRenderer));
		CCText score = Scene.Label("txtscore", leader.transform), name = Scene.Label("txtname", leader.transform);
		h.avatar_leader = new[] { leader };
		EngineHost.Step();
		AndroidAdMobController ads = AndroidAdMobController.instance;
		Assert.Equal(new[] { false, false }, ads.banners.Select(b => b.IsVisible));
		Assert.True(h.avatar.activeSelf);
		Assert.False(leader.activeSelf);
		Assert.Equal(new[] { "getInstance", "setObjectName" }, AndroidJavaObject.calls.Select(c => c.method));
		Assert.Equal("Highscore", AndroidJavaObject.calls[1].args[0]);

		// A level: the lower banner, an interstitial loaded and shown, Google Play connected and the top player shown.
		Global.num_score = 300;
		Application.loadedLevel = 2;
		Application.loadedLevelName = "level2";
		EngineHost.Step();
		Assert.Equal(new[] { false, true }, ads.banners.Select(b => b.IsVisible));
		Assert.False(h.avatar.activeSelf);
		Assert.Equal(1, ads.interstitialsShown);
		Assert.True(leader.activeSelf);
		Assert.Equal(new[] { "300", "Player" }, new[] { score.Text, name.Text });

		// A win submits the score while connected.
		Global.num_score = 700;
		Global.star_send = true;
		EngineHost.Step();
		Assert.False(Global.star_send);
		Assert.Equal("700", score.Text);

		// The next level shows the interstitial loaded meanwhile; the defeat screen shows the upper banner.
		Application.loadedLevel = 3;
		Application.loadedLevelName = "defaut";
		EngineHost.Step();
		Assert.Equal(2, ads.interstitialsShown);
		Assert.Equal(new[] { true, false }, ads.banners.Select(b => b.IsVisible));

		// Escape opens the three-button dialog through the Java plugin; its answers come back by SendMessage.
		Scene.Press(KeyCode.Escape);
		AndroidJavaObject.JavaCall dialog = AndroidJavaObject.calls.Last();
		Assert.Equal("dialogBoxWithThreeButtons", dialog.method);
		Assert.Equal(new object[] { "Attention", "Are you sure you want to quit?", "Quit", "Return", "Leaders", "", "Tag 002" }, dialog.args);
		h.SendMessage("pressedNegative", "Tag 002");
		h.SendMessage("pressedNeutral", "Tag 002");
		Assert.True(GooglePlayManager.instance.leaderBoardsUIShown);
		Assert.Empty(Application.levelRequests);
		h.SendMessage("pressedPositive", "Tag 002");
		Assert.Equal(new[] { "0" }, Application.levelRequests);
		Application.loadedLevel = 0;
		Application.loadedLevelName = "start_menu";
		h.SendMessage("pressedPositive", "Tag 002");
		EngineHost.Run(110);
		Assert.False(Application.quitRequested);
		EngineHost.Run(20);
		Assert.True(Application.quitRequested);
	}
}
