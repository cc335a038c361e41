/*
 * Builds each screen's object tree by hand with the Scene helpers, drives it with simulated clicks
 * and EngineHost frames, then checks labels, active flags, Global fields and the level requests
 * that Application records. Every test starts from Scene.New, which resets Global and removes
 * saved progress. The victory test then resets the engine a second time so the map can read back
 * what the victory screen saved. Screens that leave through a fade only record their request after
 * the fade sprite's alpha reaches 1 and one more frame has run.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The snowman game's pause menu, timer, victory, defeat and board screens, built as their scenes hold them
/// and played with the mouse.
/// </summary>
public class MenuTests
{
	/// <summary>
	/// Gives a menu button the renderer, animator and 2D box collider these scenes use. Each button
	/// gets its own x and y so that a click at its position hits that button's collider and no
	/// other.
	/// </summary>
	static GameObject Button (string name, Transform parent, float x, float y)
	{
		return Scene.Add(name, parent, new Vector3(x, y, 0f), typeof(SpriteRenderer), typeof(Animator), typeof(BoxCollider2D));
	}

	/// <summary>
	/// Returns the text a label currently shows. It is passed as a method group to Select so
	/// several labels can be compared in one assertion.
	/// </summary>
	static string Text (GameObject g) { return g.GetComponent<CCText>().Text; }

	/// <summary>The `fade` sprite that the screens wait for, clear as a shown screen has it; Fade(fade, 1) is what the fade_off clip does.</summary>
	static GameObject Fade (GameObject fade = null, float alpha = 0f)
	{
		// A new fade object is created only when none is passed in, so the same helper both builds
		// the sprite and later changes the alpha of an existing one.
		fade = fade ?? Scene.Add("fade", null, Vector3.zero, typeof(SpriteRenderer), typeof(Animator));
		// Only alpha varies: 0 is the clear colour of a shown screen, and 1 is the opaque state
		// the screens wait for before they request a level.
		fade.GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, alpha);
		return fade;
	}

	[Fact]
	public void MenuTogglesMusicAndSoundResumesAndAsksBeforeExitOrRestart ()
	{
		Scene.New();
		Scene.Camera();
		// The restart request is checked against this name, so restarting reloads whatever level
		// is currently loaded.
		Application.loadedLevelName = "level3";
		// The menu is expected to hide this object while it is open and show it again on resume,
		// so Global.Player must be set before the first click.
		Global.Player = Scene.Add("Player");
		Global.Player.tag = "Player";
		GameObject inter = Scene.Add("INTER");
		Scene.Add("menu_up", inter.transform);
		GameObject m = Scene.Add("menu_game", inter.transform);
		// The menu starts hidden, as it does in the scene; the click on but_menu_vhod is what
		// shows it.
		m.SetActive(false);
		var menu = m.AddComponent<sg_menu>();
		menu.SOUND = Scene.Clips(1);
		GameObject box = Scene.Add("menu_box", m.transform);
		Scene.Label("menu", box.transform);
		// The two arrays are paired by index: button i carries label i, and texts[i] is read back
		// after a click on buttons[i].
		string[] names = { "exit_but0", "zanovo_but1", "music_on_but2", "sound_on_but3", "back_game_but4" };
		string[] labels = { "exit_game_txt", "zanovo_game_txt", "music_game_txt", "sound_game_txt", "back_game_txt" };
		// The buttons sit 10 units apart on y = 0 and the dialog's yes and no sit on y = 20, so
		// every click position lands on a single collider.
		GameObject[] buttons = names.Select((n, i) => Button(n, box.transform, i * 10f, 0f)).ToArray();
		CCText[] texts = labels.Select((n, i) => Scene.Label(n, buttons[i].transform)).ToArray();
		GameObject dialog = Scene.Add("dialog_box", m.transform);
		dialog.SetActive(false);
		menu.dialog_button = new[] { Button("yes", dialog.transform, 0f, 20f), Button("no", dialog.transform, 10f, 20f) };
		menu.dialog_txt = new[] { "yes_txt", "no_txt", "dialog_txt" }.Select(n => Scene.Label(n, dialog.transform).gameObject).ToArray();
		System.Action<GameObject> click = b => Scene.Click(b.transform.position);

		// The menu button opens the menu in the middle of a frame, as a player's click does.
		click(Scene.Add("but_menu_vhod", null, new Vector3(0f, 40f, 0f), typeof(BoxCollider2D), typeof(sg_shop)));
		Assert.True(m.activeSelf && !Global.Player.activeSelf);
		Assert.Equal("Music: on", texts[2].Text);
		click(buttons[2]);
		click(buttons[3]);
		// Both flags start true, as "Music: on" above shows, and each button click turns its flag
		// off.
		Assert.False(Global.music_onoff || Global.sound_onoff);
		Assert.Equal(new[] { "Exit", "Restart", "Music: off", "Sound: off", "Resume" }, texts.Select(t => t.Text));
		// One click sound when shown, one for music, one for sound before it went off.
		Assert.Equal(3, AudioSource.clipsPlayedAtPoint.Count);

		// Set to 0 so that the check after Yes shows that confirming a restart writes 3 into the
		// minutes.
		Global.sh_time_num_minut = 0;
		click(buttons[1]);
		// The confirmation dialog replaces the button box rather than opening on top of it.
		Assert.True(dialog.activeSelf && !box.activeSelf);
		Assert.Equal(new[] { "Yes", "No", "Are you sure?" }, menu.dialog_txt.Select(Text));
		click(menu.dialog_button[0]);
		Assert.Equal(new[] { "level3" }, Application.levelRequests);
		Assert.Equal(3, Global.sh_time_num_minut);
		// No closes the dialog and brings back the box. The Exit button then reuses the same
		// dialog, and its Yes adds start_menu after level3.
		click(menu.dialog_button[1]);
		click(buttons[0]);
		click(menu.dialog_button[0]);
		Assert.Equal(new[] { "level3", "start_menu" }, Application.levelRequests);
		click(menu.dialog_button[1]);
		Assert.True(box.activeSelf && !dialog.activeSelf);
		// Resume hides the menu, shows the player again and sets Global.pause_fire to 10. No
		// further level is requested.
		click(buttons[4]);
		Assert.False(m.activeSelf);
		Assert.True(Global.Player.activeSelf);
		Assert.Equal(10, Global.pause_fire);
		Assert.Equal(2, Application.levelRequests.Count);
	}

	[Fact]
	public void TimerCountsDownMinutesAndSecondsAndLoadsDefeatAtZero ()
	{
		Scene.New();
		// Nothing is played on this animator while time remains; it is expected to enter
		// main_watch once the countdown ends.
		Animator watch = Scene.Add<Animator>("time_menu");
		CCText label = Scene.Add("time", null, Vector3.zero, typeof(CCText), typeof(sg_time)).GetComponent<CCText>();
		// The time is set after the objects exist, and the first frame shows it with two-digit
		// fields as 12:05.
		Global.sh_time_num_minut = 12;
		Global.sh_time_num_sec = 5;
		EngineHost.Step(0.75f);
		Assert.Equal("12:05", label.Text);
		// Six seconds in frames of 0.75: five ticks, the sixth second still one frame short.
		EngineHost.Run(7, 0.75f);
		// 12:05 less five seconds. The watch still has no state because time remains.
		Assert.Equal("12:00", label.Text);
		Assert.Null(watch.currentState);

		// From 2:01 each frame takes a second: 121 frames, each second shown once.
		Global.sh_time_num_minut = 2;
		Global.sh_time_num_sec = 1;
		var shown = new System.Collections.Generic.List<string>();
		// The loop stops at the first level request and is capped at 200 frames, so a timer that
		// never ends fails the count check instead of hanging the test.
		while (shown.Count < 200 && Application.levelRequests.Count == 0) {
			// Slightly more than one second per frame, so every frame passes at least one whole
			// second.
			EngineHost.Step(1.01f);
			shown.Add(label.Text);
		}
		// 2:01 is 121 seconds, so 121 frames are needed. The last label read is 00:01 because the
		// frame that ends the countdown issues the defeat request and stops the loop.
		Assert.Equal(121, shown.Count);
		Assert.Equal(new[] { "02:01", "02:00", "01:59" }, shown.Take(3));
		// Index k holds 121 − k seconds, so indexes 61 and 62 are 60 and 59 seconds.
		Assert.Equal(new[] { "01:00", "00:59" }, shown.Skip(61).Take(2));
		Assert.Equal("00:01", shown.Last());
		Assert.Equal("main_watch", watch.currentState);
		Assert.Equal(new[] { "defaut" }, Application.levelRequests);
	}

	[Fact]
	public void VictoryTalliesTheTimeShowsTheStarsAndSavesProgressThatUnlocksTheNextLevelOnTheMap ()
	{
		Scene.New();
		Scene.Camera();
		GameObject fade = Fade();
		// Level 2 is won with 2 stars, 1:30 left and 500 points. The expected score of 1400 equals
		// 500 plus 10 for each of the 90 seconds, and the time label ends at 0:0.
		Global.sh_id_level = 2;
		Global.sh_num_star = 2;
		Global.sh_time_num_minut = 1;
		Global.sh_time_num_sec = 30;
		Global.num_score = 500;
		var v = Scene.Add<sg_victory>("victory");
		v.SOUND = Scene.Clips(3);
		GameObject effect = Scene.Prefab("star_effect", typeof(SpriteRenderer));
		effect.GetComponent<SpriteRenderer>().enabled = false;
		v.starEffect = new[] { Scene.Prefab("star_flash"), effect };
		Transform stars = Scene.Add("stars").transform;
		// Three stars 5 units apart, each starting with a trigger collider. After the tally only
		// the third is still a trigger, which matches the two stars earned.
		v.star = Enumerable.Range(0, 3).Select(i => Scene.Add("star" + i, stars, new Vector3(i * 5f, 20f, 0f), typeof(BoxCollider2D))).ToArray();
		foreach (GameObject s in v.star) s.GetComponent<BoxCollider2D>().isTrigger = true;
		v.vTime = Scene.Label("time").gameObject;
		v.vScore = Scene.Label("score").gameObject;
		v.vVictory = Scene.Label("victory_txt").gameObject;
		v.vNext = Scene.Add("next", null, new Vector3(0f, -20f, 0f), typeof(CCText), typeof(BoxCollider2D));
		EngineHost.Run(100);
		Assert.Equal(new[] { "0:0", "1400", "Victory!", "Next" }, new[] { v.vTime, v.vScore, v.vVictory, v.vNext }.Select(Text));
		Assert.Equal(new[] { false, false, true }, v.star.Select(s => s.GetComponent<BoxCollider2D>().isTrigger));
		// The three stars plus four more objects created under them while the tally ran.
		Assert.Equal(7, stars.childCount);

		// Next starts fade_off on the fade sprite but requests nothing until the sprite is opaque.
		Scene.Click(v.vNext.transform.position);
		Assert.Equal("fade_off", fade.GetComponent<Animator>().currentState);
		Assert.Empty(Application.levelRequests);
		Fade(fade, 1f);
		EngineHost.Step();
		Assert.Equal(new[] { "1" }, Application.levelRequests);
		Assert.Equal(1400, Global.num_score);

		// The map's scene, reading the progress back from the saved file as a new run would.
		EngineHost.Reset();
		PlayerPrefs.ResetStore();
		Scene.Camera();
		fade = Fade();
		var map = Scene.Add<sg_levelselect>("map");
		Scene.Add("star_active", map.transform);
		Scene.Label("Select_level", map.transform);
		// Two sprites; each level's sprite is read back as index 0 or 1 of this array.
		map.imgStg = new[] { new Sprite(), new Sprite() };
		map.SOUND = Scene.Clips(1);
		map.level = Enumerable.Range(0, 10).Select(i => Scene.Add("level" + i, map.transform, new Vector3(i * 5f, 0f, 0f), typeof(SpriteRenderer), typeof(BoxCollider2D))).ToArray();
		foreach (GameObject l in map.level) {
			Transform act = Scene.Add("Active", l.transform).transform;
			foreach (string n in new[] { "star1", "star2", "star3" }) Scene.Add(n, act);
			Scene.Label("num_score", act);
		}
		EngineHost.Step();
		// Levels 0, 2 and 3 get sprite 1 and levels 1 and 4 get sprite 0. Saving level 2 marks it
		// and also opens level 3.
		Assert.Equal(new[] { 1, 0, 1, 1, 0 }, map.level.Take(5).Select(l => System.Array.IndexOf(map.imgStg, l.GetComponent<SpriteRenderer>().sprite)));
		Transform won = map.level[2].transform.Find("Active");
		Assert.Equal(new[] { true, true, false }, new[] { "star1", "star2", "star3" }.Select(n => won.Find(n).gameObject.activeSelf));
		Assert.Equal("1400", Text(won.Find("num_score").gameObject));
		Assert.True(map.level[3].transform.Find("Active").gameObject.activeSelf);
		// Level 3 is open, so clicking it fades and then requests level3.
		Scene.Click(map.level[3].transform.position);
		Fade(fade, 1f);
		EngineHost.Step();
		Assert.Equal("level3", Application.levelRequests.Last());
	}

	[Fact]
	public void DefeatGoesToTheMainMenuOrRetriesTheLevelAfterTheFade ()
	{
		// The same screen is built twice: once to click Try again and once to click Main menu.
		foreach (bool retry in new[] { true, false }) {
			Scene.New();
			Scene.Camera();
			GameObject fade = Fade();
			Global.sh_id_level = 4;
			// Snow is set to 0 so the retry branch visibly restores it to 1, while the main-menu
			// branch leaves it at 0.
			Global.sh_sneg = 0f;
			var d = Scene.Add<sg_defaut>("defaut");
			d.SOUND = Scene.Clips(2);
			// The three labels sit at x −10, 0 and 10 so that each click hits exactly one of them.
			d.txtMain = Scene.Add("main", null, new Vector3(-10f, 0f, 0f), typeof(CCText), typeof(BoxCollider2D));
			d.txtDefault = Scene.Add("default", null, Vector3.zero, typeof(CCText), typeof(BoxCollider2D));
			d.txtPovtor = Scene.Add("povtor", null, new Vector3(10f, 0f, 0f), typeof(CCText), typeof(BoxCollider2D));
			EngineHost.Step();
			Assert.Equal(new[] { "Main menu", "You lost", "Try again" }, new[] { d.txtMain, d.txtDefault, d.txtPovtor }.Select(Text));
			// A click on the heading leads nowhere, so the screen does not fade.
			Scene.Click(d.txtDefault.transform.position);
			Assert.Null(fade.GetComponent<Animator>().currentState);
			Scene.Click((retry ? d.txtPovtor : d.txtMain).transform.position);
			Assert.Equal("fade_off", fade.GetComponent<Animator>().currentState);
			Assert.Empty(Application.levelRequests);
			Fade(fade, 1f);
			EngineHost.Step();
			// A retry requests "level" followed by sh_id_level, which gives level4; the main menu
			// requests "0".
			Assert.Equal(retry ? "level4" : "0", Application.levelRequests.Single());
			// A retry starts the level anew, with its snow back.
			Assert.Equal(retry ? 1f : 0f, Global.sh_sneg);
		}
	}

	[Fact]
	public void BoardFillsItsElevenLabelsInTheChosenLanguage ()
	{
		Scene.New();
		Global.Select_Language = 2;
		var tablo = Scene.Add<sg_tablo>("tablo");
		// Eleven labels, matched by index to the Global fields sh_tablo0 to sh_tablo10.
		tablo.tablo_txt = Enumerable.Range(0, 11).Select(i => Scene.Label("tablo" + i).gameObject).ToArray();
		EngineHost.Step();
		// Each label i must equal element 2 of the string array in Global.sh_tablo i, read by
		// reflection. Index 2 is the Select_Language set above.
		Assert.Equal(Enumerable.Range(0, 11).Select(i => ((string[])typeof(Global).GetField("sh_tablo" + i).GetValue(null))[2]), tablo.tablo_txt.Select(Text));
	}
}
