/*
 * Covers the language flags, the start-screen buttons, pickups with typed-out texts, the following
 * camera with touch controls and a lever, the title screen, and the level map. Each test builds
 * objects with the Scene helpers under the names and tags of the scene objects, advances
 * EngineHost frames, and asserts on component state, Global fields and the calls that Application
 * records (level requests and external calls). Screens that load a level play fade_off on the fade
 * object and make their request only after its colour has been set opaque and one more frame has
 * run.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The language, start, pony, camera, start-menu and level-map screens, built as their scenes hold them.
/// </summary>
public class ScreenTests
{
	/// <summary>
	/// Compares positions within 0.01 and puts the transform's name and actual position in the
	/// failure message.
	/// </summary>
	static void At (Vector3 expected, Transform t)
	{
		Assert.True(Vector3.Distance(expected, t.position) < 0.01f, t.name + " at " + t.position);
	}

	/// <summary>
	/// A clear sprite with an Animator, which is where fade_off is played. Setting its colour to
	/// white later marks the fade as finished.
	/// </summary>
	static SpriteRenderer Fade ()
	{
		SpriteRenderer fade = Scene.Add<SpriteRenderer>("fade", null, new Vector3(0f, -40f, 0f));
		fade.gameObject.AddComponent<Animator>();
		fade.color = Color.clear;
		return fade;
	}

	/// <summary>
	/// A heading and three flag buttons at x −20, 0 and 20, all carrying Localization.
	/// </summary>
	static GameObject[] LanguageScreen ()
	{
		Scene.Camera();
		Scene.Add("выбор языка", null, new Vector3(0f, 30f, 0f), typeof(CCText), typeof(Localization));
		return new[] { "ru", "en", "de" }.Select((n, i) => Scene.Add(n, null, new Vector3(20f * i - 20f, 0f, 0f),
			typeof(BoxCollider2D), typeof(Animator), typeof(Localization))).ToArray();
	}

	/// <summary>
	/// Looks the heading up by its object name and returns its current text.
	/// </summary>
	static string Heading () { return GameObject.Find("выбор языка").GetComponent<CCText>().Text; }

	[Fact]
	public void ChoosingALanguageSavesItAndTheLabelsFollow ()
	{
		Scene.New();
		GameObject[] flags = LanguageScreen();
		// Hovering flag 0 for two frames puts it in its lagune state; the heading shows entry 1
		// before any click.
		Scene.MouseAt(flags[0].transform.position);
		EngineHost.Run(2);
		Assert.Equal("lagune", flags[0].GetComponent<Animator>().currentState);
		Assert.Equal(Global.str_language_selection[1], Heading());
		// Clicking flag 2 switches the heading to entry 2 at once.
		Scene.Click(flags[2].transform.position);
		Assert.Equal(Global.str_language_selection[2], Heading());

		// A second scene. Select_Language is forced back to 1 and the prefs are reloaded from the
		// file, so entry 2 can only come from the saved choice.
		EngineHost.Reset();
		Global.Select_Language = 1;
		PlayerPrefs.ResetStore();
		// A label made before the screen also follows the saved language, showing str_control[2].
		CCText control = Scene.Add("control", null, default(Vector3), typeof(CCText), typeof(Localization)).GetComponent<CCText>();
		LanguageScreen();
		EngineHost.Step();
		Assert.Equal(Global.str_language_selection[2], Heading());
		Assert.Equal(Global.str_control[2], control.Text);
	}

	[Fact]
	public void SoundTogglesFlipOncePerClickAndTheLinkAndArrowsAskThePageAndTheLevels ()
	{
		Scene.New();
		Scene.Camera();
		Texture2D on = new Texture2D(1, 1), off = new Texture2D(1, 1);
		// Four StartGame buttons placed 10 apart, each told apart by its object name.
		StartGame[] b = new[] { "SoundOnOff", "Logo", "Strelka", "StrelkaEnd" }.Select((n, i) => Scene.Add(n, null, new Vector3(10f * i, 0f, 0f),
			typeof(BoxCollider2D), typeof(GUITexture), typeof(StartGame)).GetComponent<StartGame>()).ToArray();
		b[0].soundon = on;
		b[0].soundoff = off;
		GameObject toggle = Scene.Add("sound", null, new Vector3(0f, 10f, 0f), typeof(BoxCollider2D), typeof(Animator), typeof(violett_sound_on_off));
		GameObject link = Scene.Add("violetta_link", null, new Vector3(10f, 10f, 0f), typeof(BoxCollider2D), typeof(violett_sound_on_off));

		// The button is held for four frames and then released, and sound turns off exactly once
		// rather than once per held frame.
		Scene.MouseAt(b[0].transform.position);
		Input.SetMouseButton(0, true);
		EngineHost.Run(4);
		Input.SetMouseButton(0, false);
		EngineHost.Step();
		Assert.False(Global.sound_onoff);
		Assert.Same(on, b[0].GetComponent<GUITexture>().texture);
		// A single further click turns sound back on and swaps the texture.
		Scene.Click(b[0].transform.position);
		Assert.True(Global.sound_onoff);
		Assert.Same(off, b[0].GetComponent<GUITexture>().texture);

		// The violett toggle flips the same Global flag and turns its own Animator off and on with
		// it.
		Scene.Click(toggle.transform.position);
		Assert.False(Global.sound_onoff || toggle.GetComponent<Animator>().enabled);
		Scene.Click(toggle.transform.position);
		Assert.True(Global.sound_onoff && toggle.GetComponent<Animator>().enabled);

		// Logo, both arrows and the link are clicked in order. Together they produce two external
		// calls, both str_send2, and two level requests, "1" and "menu2".
		foreach (GameObject g in b.Skip(1).Select(s => s.gameObject).Append(link)) {
			Scene.Click(g.transform.position);
		}
		Assert.Equal(new[] { Global.str_send2, Global.str_send2 }, Application.externalCalls);
		Assert.Equal(new[] { "1", "menu2" }, Application.levelRequests);
	}

	[Fact]
	public void AnAppleScoresAMushroomPowersThePlayerAndBothTextsTypeOut ()
	{
		Scene.New();
		Scene.Camera();
		Scene.Add("snow_line");
		GameObject player = Scene.Add("Player", null, default(Vector3), typeof(BoxCollider2D), typeof(Rigidbody2D),
			typeof(CharacterController2D), typeof(Animator), typeof(Puppet2D_GlobalControl), typeof(sg_player_sneshok));
		player.tag = "Player";
		// Kinematic, so the player stays at the origin where both pickups overlap it.
		player.GetComponent<Rigidbody2D>().isKinematic = true;
		// One fx prefab and one sound prefab are shared by the apple and the mushroom; their
		// (Clone) instances are looked up afterwards.
		GameObject fx = Scene.Prefab("fx"), sound = Scene.Prefab("sound");
		Apple apple = Scene.Add<Apple>("apple");
		apple.FX = fx;
		apple.Sound = sound;
		Grib grib = Scene.Add<Grib>("grib");
		grib.FX = fx;
		grib.Sound = sound;
		foreach (Component c in new Component[] { apple, grib }) {
			c.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
		}
		// num_bunny = 10 is expected to appear in the second text's count line. The apple's 100
		// points bring 249900 to 250000.
		Global.num_bunny = 10;
		Global.num_score = 249900;
		TextGui[] texts = new[] { "GUI Text", "GUI Text2" }.Select(n => Scene.Add(n, null, default(Vector3), typeof(GUIText), typeof(TextGui)).GetComponent<TextGui>()).ToArray();

		// Four frames of 0.25 make one second, after which each text shows its first 5 characters.
		EngineHost.Run(4, 0.25f);
		Assert.Equal(250000, Global.num_score);
		Assert.False(apple || grib);
		Assert.True(GameObject.Find("fx(Clone)") && GameObject.Find("sound(Clone)"));
		sg_player_sneshok snowman = player.GetComponent<sg_player_sneshok>();
		// The mushroom sets the snowman's grib flag and a grib_life of 1.
		Assert.True(snowman.grib);
		Assert.Equal(1f, snowman.grib_life);
		Assert.Equal(new[] { 5, 5 }, texts.Select(t => t.GetComponent<GUIText>().text.Length));

		// With speed 4, the 200 frames of 0.25 (50 seconds) are enough for both texts to finish
		// typing.
		foreach (TextGui t in texts) t.speed = 4f;
		EngineHost.Run(200, 0.25f);
		Assert.EndsWith("избегайте\nстолкновения с плохими поняшками.\n", texts[0].GetComponent<GUIText>().text);
		string end = texts[1].GetComponent<GUIText>().text;
		// Longer than its template, the text still types out to its last character.
		Assert.Contains("зайчиков 10 из 10\n", end);
		Assert.EndsWith("питомцев и подарки.", end);
	}

	[Fact]
	public void CameraFollowsInItsBoxTouchesPressTheButtonsAndTheLeverShowsItsDoor ()
	{
		Scene.New();
		Camera cam = Scene.Camera();
		// The player sits far to the right at x = 100, so following it pins the camera at
		// maxXAndY.x = 20, while y = 3 stays within the limit of 10.
		GameObject player = Scene.Add("Player", null, new Vector3(100f, 3f, 0f), typeof(BoxCollider2D), typeof(Rigidbody2D));
		player.tag = "Player";
		player.GetComponent<Rigidbody2D>().isKinematic = true;
		// Each object is tagged with its own name. After following, Backround shares the camera's
		// x and y and keeps its own z of 5; INTER and fade end at the offsets asserted below.
		Transform[] dragged = new[] { "Backround", "INTER", "fade" }.Select(n => Scene.Add(n, null, new Vector3(0f, 0f, 5f)).transform).ToArray();
		foreach (Transform t in dragged) t.tag = t.name;
		// The camera object is inactive while the camera component is added and configured, so the
		// component only starts once menu_on and maxXAndY are already set.
		cam.gameObject.SetActive(false);
		camera follow = cam.gameObject.AddComponent<camera>();
		follow.menu_on = true;
		follow.maxXAndY = new Vector2(20f, 10f);
		cam.gameObject.SetActive(true);
		// Five control buttons parented to the camera, 8 units apart at y −30.
		SpriteRenderer[] buttons = new[] { "control_up", "control_left", "control_right", "control_down", "control_fire" }.Select((n, i) =>
			Scene.Add(n, cam.transform, new Vector3(8f * i - 40f, -30f, 0f), typeof(BoxCollider2D), typeof(SpriteRenderer)).GetComponent<SpriteRenderer>()).ToArray();
		// Turns a button's world position into the screen point that a touch uses.
		Func<int, Vector2> touch = i => cam.WorldToScreenPoint(buttons[i].transform.position);
		GameObject door = Scene.Add("door", null, new Vector3(5f, 8f, 0f), typeof(BoxCollider2D), typeof(Animator));
		GameObject lever = Scene.Add("lever", null, new Vector3(15f, 3f, 0f), typeof(BoxCollider2D), typeof(Animator), typeof(sh_richag));
		lever.GetComponent<BoxCollider2D>().isTrigger = true;
		door.GetComponent<Animator>().enabled = lever.GetComponent<Animator>().enabled = false;
		sh_richag richag = lever.GetComponent<sh_richag>();
		richag.objectAnimate = door;
		richag.SOUND = Scene.Clips(1);

		EngineHost.Run(120);
		At(new Vector3(20f, 3f, -10f), cam.transform);
		At(new Vector3(20f, 3f, 5f), dragged[0]);
		At(new Vector3(12.5f, 7.5f, -400f), dragged[1]);
		At(new Vector3(20f, -7f, -420f), dragged[2]);

		// Touches are ignored off Android, so the first step leaves every flag false. Once the
		// platform is Android, the touched buttons (left and fire) read true.
		Input.SetTouches(touch(1), touch(4));
		EngineHost.Step();
		Assert.DoesNotContain(true, Global.androd_control);
		Application.platform = RuntimePlatform.Android;
		EngineHost.Step();
		Assert.Equal(new[] { false, true, false, false, true }, Global.androd_control);
		Input.SetTouches(touch(0), touch(2), touch(3));
		EngineHost.Step();
		Assert.Equal(new[] { true, false, true, true, false }, Global.androd_control);
		// A pressed button is tinted (1, 1, 0.5, 0.8) and an unpressed one (1, 1, 1, 0.8).
		Assert.Equal(new[] { new Color(1f, 1f, 0.5f, 0.8f), new Color(1f, 1f, 1f, 0.8f) }, new[] { buttons[0].color, buttons[1].color });

		// Stepping onto the lever's trigger plays its one clip, starts its animator and turns off
		// its collider.
		player.transform.position = lever.transform.position;
		EngineHost.Step();
		Assert.Equal(richag.SOUND, AudioSource.clipsPlayedAtPoint);
		Assert.True(lever.GetComponent<Animator>().enabled && !lever.GetComponent<BoxCollider2D>().enabled);
		// The message the lever's clip sends enables the door's animator, and the camera moves to
		// the door at (5, 8). Making the door a trigger sends the camera back to the player at
		// (15, 3).
		lever.SendMessage("Richag_yes");
		EngineHost.Run(120);
		Assert.True(door.GetComponent<Animator>().enabled);
		At(new Vector3(5f, 8f, -10f), cam.transform);
		door.GetComponent<BoxCollider2D>().isTrigger = true;
		EngineHost.Run(120);
		At(new Vector3(15f, 3f, -10f), cam.transform);
	}

	[Fact]
	public void StartScreenMakesMusicAndSocialOnceAndAClickFadesIntoTheMenu ()
	{
		Scene.New();
		Scene.Camera();
		// The music prefab is tagged music, so any copies it produces can be counted by tag.
		GameObject music = Scene.Prefab("Music", typeof(AudioSource), typeof(sg_music_load));
		music.tag = "music";
		AudioClip[] tracks = Scene.Clips(3);
		music.GetComponent<sg_music_load>().music = tracks;
		GameObject social = Scene.Prefab("Social", typeof(SocialManager));
		SpriteRenderer fade = Fade();
		// Builds a start screen that has the music and social prefabs assigned.
		Func<sg_gamestart> screen = () => {
			sg_gamestart s = Scene.Add("start", null, default(Vector3), typeof(BoxCollider2D), typeof(CCText), typeof(sg_gamestart)).GetComponent<sg_gamestart>();
			s.Music = music;
			s.Social = social;
			return s;
		};
		// A first screen is created and destroyed. With the second screen running, the test
		// expects one music object and a single SocialInit call.
		UnityEngine.Object.Destroy(screen().gameObject);
		EngineHost.Step();
		sg_gamestart start = screen();
		EngineHost.Run(2);
		Assert.Single(GameObject.FindGameObjectsWithTag("music"));
		Assert.Equal(new[] { "SocialInit(Social(Clone))" }, Application.externalCalls);
		Assert.Equal(Global.start_game_no[1], start.GetComponent<CCText>().Text);
		// Changing the language while the screen runs updates its text on the next frame.
		Global.Select_Language = 0;
		EngineHost.Step();
		Assert.Equal(Global.start_game_no[0], start.GetComponent<CCText>().Text);

		// The music object plays one of the three tracks and stops when music_onoff turns off.
		AudioSource player = GameObject.FindWithTag("music").GetComponent<AudioSource>();
		Assert.True(player.isPlaying);
		Assert.Contains(player.clip, tracks);
		Global.music_onoff = false;
		EngineHost.Step();
		Assert.False(player.isPlaying);
		Global.music_onoff = true;
		// For each of defaut and victory: music plays while another level name is loaded and stops
		// once that level is loaded.
		foreach (string level in new[] { "defaut", "victory" }) {
			Application.loadedLevelName = "";
			EngineHost.Step();
			Assert.True(player.isPlaying);
			Application.loadedLevelName = level;
			EngineHost.Step();
			Assert.False(player.isPlaying);
		}

		// A click plays fade_off; start_menu2 is requested only after the fade is white and one
		// more frame has run.
		Scene.Click(start.transform.position);
		Assert.Equal("fade_off", fade.GetComponent<Animator>().currentState);
		Assert.Empty(Application.levelRequests);
		fade.color = Color.white;
		EngineHost.Step();
		Assert.Equal("start_menu2", Application.levelRequests.First());
	}

	[Fact]
	public void LevelMapShowsSavedProgressAndAClickOnAnUnlockedLevelLoadsIt ()
	{
		Scene.New();
		// Saved data: level 0 has 3 stars and 500 points; level 1 is unlocked with 1 star and 120
		// points.
		PlayerPrefs.SetInt("starLevel0", 3);
		PlayerPrefs.SetInt("scoreLevel0", 500);
		PlayerPrefs.SetInt("actLevel1", 1);
		PlayerPrefs.SetInt("starLevel1", 1);
		PlayerPrefs.SetInt("scoreLevel1", 120);
		Scene.Camera();
		SpriteRenderer fade = Fade();
		GameObject map = Scene.Add("map");
		Transform marker = Scene.Add("star_active", map.transform, new Vector3(0f, 0f, -1f)).transform;
		CCText title = Scene.Label("Select_level", map.transform);
		sg_levelselect select = map.AddComponent<sg_levelselect>();
		select.imgStg = new[] { new Sprite(), new Sprite() };
		select.SOUND = Scene.Clips(1);
		// One level per entry of Global.myLevel, spaced 10 apart starting at x −45.
		select.level = Enumerable.Range(0, Global.myLevel.Length).Select(i => {
			GameObject level = Scene.Add("level" + i, null, new Vector3(10f * i - 45f, 0f, 0f), typeof(SpriteRenderer), typeof(BoxCollider2D));
			Transform a = Scene.Add("Active", level.transform).transform;
			foreach (string n in new[] { "star1", "star2", "star3" }) Scene.Add(n, a);
			Scene.Label("num_score", a);
			return level;
		}).ToArray();
		Func<int, Transform> active = i => select.level[i].transform.Find("Active");

		EngineHost.Step();
		Assert.Equal(Global.sg_select_level[1], title.Text);
		// Levels 0 and 1 get sprite 1 and levels 2 and 3 get sprite 0.
		Assert.Equal(new[] { 1, 1, 0, 0 }, select.level.Take(4).Select(l => Array.IndexOf(select.imgStg, l.GetComponent<SpriteRenderer>().sprite)));
		// Six flags: all three stars of level 0, then only star1 of level 1.
		Assert.Equal(new[] { true, true, true, true, false, false }, new[] { 0, 1 }.SelectMany(i => new[] { "star1", "star2", "star3" }.Select(n => active(i).Find(n).gameObject.activeSelf)));
		Assert.Equal(new[] { "500", "120" }, new[] { 0, 1 }.Select(i => active(i).Find("num_score").GetComponent<CCText>().Text));
		Assert.False(active(2).gameObject.activeSelf);
		// The marker starts over level 1 at x −35 and keeps its own z of −1.
		At(new Vector3(-35f, 0f, -1f), marker);

		// Hovering level 0 moves the marker there. Clicking the locked level 2 neither moves the
		// marker nor starts the fade.
		Scene.MouseAt(select.level[0].transform.position);
		EngineHost.Step();
		At(new Vector3(-45f, 0f, -1f), marker);
		Scene.Click(select.level[2].transform.position);
		At(new Vector3(-45f, 0f, -1f), marker);
		Assert.Null(fade.GetComponent<Animator>().currentState);

		// Clicking the open level 1 plays the map's clip, fades, and after the fade requests
		// level1.
		Scene.Click(select.level[1].transform.position);
		Assert.Equal("fade_off", fade.GetComponent<Animator>().currentState);
		Assert.Equal(select.SOUND, AudioSource.clipsPlayedAtPoint);
		Assert.Empty(Application.levelRequests);
		fade.color = Color.white;
		EngineHost.Step();
		Assert.Equal("level1", Application.levelRequests.First());
	}
}
