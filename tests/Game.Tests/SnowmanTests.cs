/*
 * Builds small levels out of physics bodies on the layers listed above and plays the snowman with
 * keys, animation-event messages and clicks. It then checks Global counters (snow, score, coins,
 * ammo, time and upgrades), animator states and level requests. The helpers share one pattern:
 * Scene.Prefab objects fill the scripts' spawn fields, and Body gives every object a box collider
 * anchored at its bottom. Walk, Throw and RunUntil advance EngineHost frames until a position or
 * condition is reached, each with a frame cap so that a test fails instead of hanging.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The snowman, zombies, coins, stars and shop as a level holds them (ground on layer 8, pickups 9, zombies 10,
/// walls 11, the Player and what zombies attack 12), played with keys and mouse.
/// </summary>
public class SnowmanTests
{
	/// <summary>
	/// A prefab with a Rigidbody2D. Its tag lets coins (MONET) be found among the spawned effects.
	/// </summary>
	static GameObject Fx (string tag = "Untagged")
	{
		GameObject g = Scene.Prefab("fx", typeof(Rigidbody2D));
		g.tag = tag;
		// A coin's solid collider, which it lands with.
		if (tag == "MONET") g.AddComponent<CircleCollider2D>();
		return g;
	}

	/// <summary>A 2D box w by h standing on (x, y).</summary>
	static GameObject Body (string name, string tag, int layer, float x, float y, float w, float h, bool trigger, Transform parent = null, params Type[] types)
	{
		GameObject g = Scene.Add(name, parent, new Vector3(x, y, 0f), new[] { typeof(BoxCollider2D) }.Concat(types).ToArray());
		g.tag = tag;
		g.layer = layer;
		var box = g.GetComponent<BoxCollider2D>();
		box.size = new Vector2(w, h);
		// Offsetting by half the height puts the box's bottom edge at y. For example, h = 2 at y =
		// 0 spans 0 to 2.
		box.offset = new Vector2(0f, h / 2);
		box.isTrigger = trigger;
		return g;
	}

	/// <summary>
	/// Centred between from and to at y = −2 with a height of 2, so its top is at y = 0, where
	/// every Body placed at y = 0 stands.
	/// </summary>
	static void Ground (float from, float to) { Body("ground", "ground", 8, (from + to) / 2, -2f, to - from, 2f, false); }

	/// <summary>
	/// A thrown projectile with no gravity and a trigger collider. The first of its effects is a
	/// coin-tagged prefab.
	/// </summary>
	static GameObject Shot (bool head = false, bool bomb = false)
	{
		GameObject g = Scene.Prefab("shot", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(sg_sheshok));
		g.GetComponent<Rigidbody2D>().gravityScale = 0f;
		g.GetComponent<BoxCollider2D>().isTrigger = true;
		var s = g.GetComponent<sg_sheshok>();
		s.zombi_golova = head;
		s.bomba = bomb;
		s.SOUND = Scene.Clips(1);
		s.FX_effect = new[] { Fx("MONET"), Fx(), Fx() };
		return g;
	}

	/// <summary>
	/// The snow line, the HUD labels and the three bomb icons are created before the snowman. The
	/// snowman is on layer 12, lands only on layer 8 and targets enemies on layer 10.
	/// </summary>
	static sg_player_sneshok Player (float x)
	{
		Scene.Add("snow_line");
		Scene.Label("num_monet");
		Scene.Label("num_score");
		for (int i = 1; i <= 3; i++) Scene.Add("bomb_" + i, null, default(Vector3), typeof(SpriteRenderer));
		GameObject p = Body("Player", "Player", 12, x, 0f, 1f, 2f, false, null,
			typeof(Animator), typeof(CharacterController2D), typeof(Puppet2D_GlobalControl), typeof(Rigidbody2D), typeof(sg_player_sneshok));
		p.GetComponent<CharacterController2D>().platformMask = 1 << 8;
		p.GetComponent<Rigidbody2D>().isKinematic = true;
		var s = p.GetComponent<sg_player_sneshok>();
		s.SOUND = Scene.Clips(9);
		// Eight effect prefabs and nine clips for the snowman's effect and sound arrays.
		s.FX_EFFECT = Enumerable.Range(0, 8).Select(i => Fx()).ToArray();
		s.FX_Bonus = s.FX_PISTOL = Fx();
		s.brosok_burger = Shot();
		s.brosok_burger2 = Shot(bomb: true);
		s.enemeyMask = 1 << 10;
		return s;
	}

	/// <summary>
	/// A 5-unit-tall zombie on layer 10 that faces right when right is true. It walks on layer 8,
	/// treats layer 11 as walls and attacks layer 12.
	/// </summary>
	static sg_zombie Zombie (string tag, float x, bool right, Transform parent = null)
	{
		GameObject z = Body("zombie", tag, 10, x, 0f, 1f, 5f, false, parent,
			typeof(Animator), typeof(CharacterController2D), typeof(Puppet2D_GlobalControl), typeof(sg_zombie));
		z.GetComponent<CharacterController2D>().platformMask = 1 << 8;
		z.GetComponent<Puppet2D_GlobalControl>().flip = right;
		var s = z.GetComponent<sg_zombie>();
		s.playerMaskTerran = 1 << 8;
		s.platformMask = 1 << 11;
		s.domAttack = 1 << 12;
		s.SOUND = Scene.Clips(1);
		s.FX_EFFECT_BOB = Fx();
		s.FX_ZOMBIGOLOVA = Shot(head: true);
		return s;
	}

	static void Walk (sg_player_sneshok p, KeyCode key, float x)
	{
		// The sign of side records which way the target lies. The loop keeps stepping while the
		// target is still ahead, for at most 900 frames, and then 60 more frames let the snowman
		// settle. For example, from 0 to 2.5, side is 2.5 and walking stops once x reaches 2.5.
		float side = x - p.transform.position.x;
		Input.SetKey(key, true);
		for (int i = 0; i < 900 && (x - p.transform.position.x) * side > 0; i++) EngineHost.Step();
		Input.SetKey(key, false);
		EngineHost.Run(60);
	}

	/// <summary>Space for a frame; the clip it plays sends its event.</summary>
	static void Throw (sg_player_sneshok p, string animationEvent = "brosok_creat")
	{
		Input.SetKey(KeyCode.Space, true);
		EngineHost.Step();
		// Sent between the press and the release, as the throw clip's event would arrive.
		p.SendMessage(animationEvent);
		Input.SetKey(KeyCode.Space, false);
		EngineHost.Step();
	}

	/// <summary>A click on the shop's icon for upgrade id.</summary>
	static void Buy (int id)
	{
		// Each call adds a new icon at (−60, 45) and clicks it, which spends coins on upgrade id.
		GameObject icon = Scene.Add("icon_up_" + id, null, new Vector3(-60f, 45f, 0f), typeof(Animator), typeof(BoxCollider2D), typeof(sg_shop));
		icon.GetComponent<sg_shop>().SOUND = Scene.Clips(1);
		Scene.Click(icon.transform.position);
	}

	static bool RunUntil (Func<bool> done)
	{
		for (int i = 0; i < 600 && !done(); i++) EngineHost.Step();
		// Returns the final state, so the assertion fails if 600 frames pass without done becoming
		// true.
		return done();
	}

	[Fact]
	public void SnowmanRunsJumpsThrowsShootsCollectsAndBringsAllSixPresentsToTheTree ()
	{
		Scene.New();
		Scene.Camera();
		Ground(-10f, 40f);
		Animator watch = Scene.Add<Animator>("time_menu");
		SpriteRenderer fade = Scene.Add("fade", null, default(Vector3), typeof(SpriteRenderer), typeof(Animator)).GetComponent<SpriteRenderer>();
		fade.color = new Color(0f, 0f, 0f, 0f);
		var onTree = new SpriteRenderer[6];
		// Six presents in a row from x = 19 to x = 24, each with a hidden copy on the tree.
		for (int i = 0; i < 6; i++) {
			Scene.Add<SpriteRenderer>("podarok_" + (i + 1));
			onTree[i] = Scene.Add<SpriteRenderer>("epodarok" + (i + 1));
			onTree[i].enabled = false;
			Body("Podarok" + (i + 1), "podarok", 9, 19f + i, 0f, 1f, 1f, true);
		}
		Global.num_monet = 12;
		Global.sh_shop_upg[4] = 4;
		sg_player_sneshok p = Player(0f);
		Animator anim = p.GetComponent<Animator>();
		// A box floating above the snowman at y = 2.5; the jump reaches it and scores 10.
		Body("box", "Box", 9, 0f, 2.5f, 1f, 1f, true, null, typeof(Animator));
		Body("flake", "sneshinka", 9, 3f, 0f, 1f, 1f, true);
		Body("watch", "watch", 9, 6f, 0f, 1f, 1f, true);
		Body("bomb", "bomb", 9, 9f, 0f, 1f, 1f, true);
		Body("ammo", "PODARKI3", 9, 12f, 0f, 1f, 1f, true, null, typeof(Rigidbody2D)).GetComponent<Rigidbody2D>().gravityScale = 0f;
		// A zombie standing still (walking script off).
		sg_zombie zombie = Body("zombie", "ZOMBI", 10, 16f, 0f, 1f, 2f, true, null, typeof(sg_zombie)).GetComponent<sg_zombie>();
		zombie.enabled = false;
		Body("tree", "elka", 9, 27f, 0f, 1f, 3f, true);
		EngineHost.Run(5);

		// Up is held for a single frame. The jump peaks between 2.6 and 3.1 and lands back at y =
		// 0.
		Input.SetKey(KeyCode.UpArrow, true);
		EngineHost.Step();
		Input.SetKey(KeyCode.UpArrow, false);
		float top = 0f;
		for (int i = 0; i < 60; i++) {
			EngineHost.Step();
			top = Mathf.Max(top, p.transform.position.y);
		}
		Assert.InRange(top, 2.6f, 3.1f);
		Assert.Equal(0f, p.transform.position.y, 3);
		Assert.Equal(10, Global.num_score);

		// A snowball costs 0.02 of snow; after buying upgrade 1 the loss, softened by 0.04, is held at 0.001.
		Throw(p);
		Assert.Equal("Brosok", anim.currentState);
		Assert.Equal(0.98f, Global.sh_sneg, 4);
		// Upgrade 1 costs 10 coins here, taking them from 12 to 2.
		Buy(1);
		Assert.Equal(2, Global.num_monet);
		Throw(p);
		Assert.Equal(0.979f, Global.sh_sneg, 4);

		// The flake restores snow to 1; walking right sets flip.
		Walk(p, KeyCode.D, 2.5f);
		Assert.True(p.GetComponent<Puppet2D_GlobalControl>().flip);
		Assert.Equal(1f, Global.sh_sneg);
		// The watch pickup sets the minutes to 4 and plays main_watch.
		Walk(p, KeyCode.D, 5.5f);
		Assert.Equal(4, Global.sh_time_num_minut);
		Assert.Equal("main_watch", watch.currentState);
		// After the bomb pickup the bomb_1 icon shows, and the next throw is a direct bomb that
		// costs no snow.
		Walk(p, KeyCode.D, 8.5f);
		Assert.True(GameObject.Find("bomb_1").GetComponent<SpriteRenderer>().enabled);
		Throw(p);
		sg_sheshok thrown = UnityEngine.Object.FindObjectOfType<sg_sheshok>();
		Assert.True(thrown.bomba && thrown.direct);
		Assert.Equal(1f, Global.sh_sneg);

		// The ammo box gives 100 rounds. With bob_weapon = 1, the pistol event spends 2 rounds,
		// takes the standing zombie to 75 and records it as Global.zombi_attak.
		Walk(p, KeyCode.D, 11.5f);
		Assert.Equal(100, Global.weapon_num_ammo);
		Global.bob_weapon = 1;
		Throw(p, "fire_pistol");
		Assert.Equal("Shot Pistol", anim.currentState);
		Assert.Equal(98, Global.weapon_num_ammo);
		Assert.Equal(75f, zombie.healt);
		Assert.Same(zombie.gameObject, Global.zombi_attak);

		// Past the zombie (0.1 softened to 0.06), five presents carried (upgrade 4 at 4), the sixth left, five on the tree.
		Walk(p, KeyCode.D, 26.5f);
		Assert.Equal(0.94f, Global.sh_sneg, 4);
		Assert.True(Global.num_monet < 2);
		Assert.Equal(1130, Global.num_score);
		Assert.Equal(5, onTree.Count(s => s.enabled));
		Assert.True(GameObject.Find("Podarok6"));
		Assert.Null(fade.GetComponent<Animator>().currentState);
		// Stepping back and returning picks up the sixth present, filling the tree; the score
		// becomes 1330, fade_off starts, and after the fade victory is requested.
		Walk(p, KeyCode.LeftArrow, 24.5f);
		Walk(p, KeyCode.D, 26.5f);
		Assert.True(onTree.All(s => s.enabled));
		Assert.Equal("1330", GameObject.Find("num_score").GetComponent<CCText>().Text);
		Assert.Equal("fade_off", fade.GetComponent<Animator>().currentState);
		Assert.Empty(Application.levelRequests);
		fade.color = Color.black;
		EngineHost.Step();
		Assert.Equal(new[] { "victory" }, Application.levelRequests);
	}

	[Fact]
	public void ZombiesWalkTurnAttackAndThrowHeadsSnowballsAndBombsHitThemUntilTheSnowRunsOut ()
	{
		Scene.New();
		Scene.Camera();
		Global.num_monet = 10;
		// Upgrade 0 is bought with the 10 coins before the level exists.
		Buy(0);
		Ground(-40f, 200f);
		sg_player_sneshok p = Player(0f);
		// A bomb pickup on the snowman's spot, and ice at x = 3 that the thrower's first head hits
		// instead of the snowman.
		Body("bomb", "bomb", 9, 0f, 0f, 1f, 1f, true);
		var ice = Body("ice", "ice", 9, 3f, 0f, 1f, 1f, true, null, typeof(sg_item)).GetComponent<sg_item>();
		ice.fxEffect = new[] { Fx() };
		ice.SOUND = Scene.Clips(1);
		// The walker starts at −4 facing the snowman; the thrower stands at 6 facing left.
		sg_zombie walker = Zombie("ZOMBI", -4f, true), thrower = Zombie("ZOMBIBLACK", 6f, false);
		GameObject bar = Scene.Add("bar", null, default(Vector3), typeof(SpriteRenderer));
		var inter = Scene.Add<sg_inter>("inter");
		// The enemy health bar and its fill child, with two sprites the bar switches between.
		inter.healt = new[] { bar, Scene.Add("fill", bar.transform) };
		inter.sg_enemey = new[] { new Sprite(), new Sprite() };
		// Heads thrown at Garry, Pattrik and the house, each from its own zombie.
		GameObject[] targets = { Body("Garry", "GARRI", 12, 55f, 0f, 1f, 2f, false, null, typeof(Garry)),
			Body("Pattrik", "PATTRIK", 12, 105f, 0f, 1f, 2f, false, null, typeof(Pattrik)), Body("house", "DOMATTACK", 12, 155f, 0f, 1f, 2f, false) };
		// One head-throwing zombie 5 units left of each target, facing it.
		sg_zombie[] lanes = targets.Select(t => Zombie("ZOMBIBLACK", t.transform.position.x - 5f, true)).ToArray();
		foreach (GameObject t in targets.Take(2)) Scene.Add("healt", t.transform);
		// A parachute on a platform between a wall and a ledge; its zombie keeps its colliders off for a while.
		Body("platform", "ground", 8, -105f, -2f, 10f, 2f, false);
		Body("wall", "Untagged", 11, -107.5f, -0.5f, 1f, 4f, false);
		GameObject chute = Scene.Add("chute", null, new Vector3(-103f, 0f, 0f), typeof(Animator), typeof(Rigidbody2D));
		chute.tag = "PARACHUT";
		chute.GetComponent<Rigidbody2D>().isKinematic = true;
		sg_zombie para = Zombie("ZOMBI", -103f, false, chute.transform);
		var circle = para.gameObject.AddComponent<CircleCollider2D>();
		circle.isTrigger = true;
		circle.offset = new Vector2(0f, 0.5f);
		// The parachute zombie starts with both of its colliders switched off.
		circle.enabled = para.GetComponent<BoxCollider2D>().enabled = false;
		EngineHost.Run(20);

		Assert.True(GameObject.Find("bomb_1").GetComponent<SpriteRenderer>().enabled);
		// The walker has moved to within −2.5 and −1. Its attack event takes 0.3 snow, from 1 to
		// 0.7.
		Assert.InRange(walker.transform.position.x, -2.5f, -1f);
		Assert.Equal("Kidaet", walker.GetComponent<Animator>().currentState);
		Assert.Equal("Kidaet2", thrower.GetComponent<Animator>().currentState);
		walker.SendMessage("zombi_attack");
		Assert.Equal(0.7f, Global.sh_sneg, 4);
		// The first head destroys the ice and leaves snow at 0.7; the second takes 0.3, down to
		// 0.4.
		thrower.SendMessage("brosok_heah_creat");
		EngineHost.Run(30);
		Assert.False(ice);
		Assert.Equal(0.7f, Global.sh_sneg, 4);
		thrower.SendMessage("brosok_heah_creat");
		EngineHost.Run(30);
		Assert.Equal(0.4f, Global.sh_sneg, 4);
		foreach (sg_zombie z in lanes) z.SendMessage("brosok_heah_creat");
		EngineHost.Run(30);
		// Each lane's head takes Garry and Pattrik to 70 and the house to 95; their health
		// children scale to 42 and 56.
		Assert.Equal(new[] { 70f, 70f, 95f }, new[] { targets[0].GetComponent<Garry>().healt, targets[1].GetComponent<Pattrik>().healt, Global.healt_dom });
		Assert.Equal(new[] { 42f, 56f }, targets.Take(2).Select(t => t.transform.Find("healt").localScale.x));

		// The bomb takes 101, the kill scores 100 and drops coins; a snowball after upgrade 0 takes 25 × 2.
		Throw(p);
		// 100 health minus the bomb's 101.
		Assert.Equal(-1f, walker.healt);
		Assert.Equal(100, Global.num_score);
		Assert.Equal("Bum", walker.GetComponent<Animator>().currentState);
		Assert.Same(inter.sg_enemey[1], bar.GetComponent<SpriteRenderer>().sprite);
		GameObject[] coins = GameObject.FindGameObjectsWithTag("MONET");
		Assert.InRange(coins.Length, 1, 2);
		// Thrown up, the coins come down onto the ground and stay there.
		EngineHost.Run(180);
		Assert.All(coins, c => Assert.Equal(0.5f, c.transform.position.y, 3));
		// After 70 more frames the dead walker is gone and the bar is hidden.
		EngineHost.Run(70);
		Assert.False(walker);
		Assert.False(bar.activeSelf);
		// A one-frame tap turns the snowman right, toward the thrower, before the snowball.
		Input.SetKey(KeyCode.RightArrow, true);
		EngineHost.Step();
		Input.SetKey(KeyCode.RightArrow, false);
		Throw(p);
		EngineHost.Run(30);
		// Upgrade 0 doubles the snowball's 25 damage to 50, and the bar's fill scales to 2.5.
		Assert.Equal(50f, thrower.healt);
		Assert.Equal(2.5f, bar.transform.GetChild(0).localScale.x, 4);
		Assert.Same(inter.sg_enemey[0], bar.GetComponent<SpriteRenderer>().sprite);

		// The loop counts heads until defeat is requested. Snow falls from 0.4 to 0.1 and then
		// below zero, so two heads are enough.
		int heads = 0;
		for (; heads < 5 && Application.levelRequests.Count == 0; heads++) {
			thrower.SendMessage("brosok_heah_creat");
			EngineHost.Run(30);
		}
		Assert.Equal(2, heads);
		Assert.Equal(new[] { "defaut" }, Application.levelRequests);

		// The parachute zombie leaves the chute, which plays delparchut. It then turns at the wall
		// near −106 to −104.5 and again at the ledge near −101.5 to −100.2.
		Assert.True(RunUntil(() => !para.transform.parent));
		Assert.Equal("delparchut", chute.GetComponent<Animator>().currentState);
		var flip = para.GetComponent<Puppet2D_GlobalControl>();
		Assert.True(RunUntil(() => !flip.flip));
		Assert.True(RunUntil(() => flip.flip));
		Assert.InRange(para.transform.position.x, -106f, -104.5f);
		Assert.True(RunUntil(() => !flip.flip));
		Assert.InRange(para.transform.position.x, -101.5f, -100.2f);
	}

	[Fact]
	public void ACoinFliesToItsCounterAndClickedStarsFillTheNextFreeSlots ()
	{
		Scene.New();
		Scene.Camera();
		Ground(-10f, 10f);
		GameObject hud = Scene.Add("hud", null, new Vector3(0f, 30f, 0f));
		// The coin counter under the HUD, which a collected coin flies toward.
		Scene.Add("sg_moneta_inter", hud.transform, new Vector3(20f, 30f, 0f));
		sg_player_sneshok p = Player(0f);
		var coin = Body("coin", "MONET", 9, 2f, 0f, 1f, 1f, true, null, typeof(Animator), typeof(sg_moneta)).GetComponent<sg_moneta>();
		coin.Effect = coin.FX_MONET = Fx();
		coin.SOUND = Scene.Clips(1)[0];
		var slots = new[] { "star", "star2", "star3" }.Select((n, i) => Scene.Add<SpriteRenderer>(n, hud.transform, new Vector3(-20f + 5f * i, 40f, 0f))).ToArray();
		foreach (SpriteRenderer s in slots) s.enabled = false;
		Global.num_monet = 4;

		// Walking onto the coin at x = 2 collects it, raising the coins from 4 to 5 and the label
		// to "5".
		Walk(p, KeyCode.RightArrow, 1.2f);
		Assert.False(coin);
		Assert.Equal(5, Global.num_monet);
		Assert.Equal("5", GameObject.Find("num_monet").GetComponent<CCText>().Text);

		// Two stars at x −5 and 5, each clicked twice; they fill slots 0 and 1 in order and leave
		// the third empty.
		foreach (float x in new[] { -5f, 5f }) {
			var star = Scene.Add<sg_star>("star_item", null, new Vector3(x, 10f, 0f));
			star.gameObject.AddComponent<SpriteRenderer>();
			star.gameObject.AddComponent<BoxCollider2D>();
			star.Effect = Fx();
			star.SOUND = Scene.Clips(1);
			Scene.Click(star.transform.position);
			// A second click while it flies changes neither its slot nor the count.
			Scene.Click(star.transform.position);
			EngineHost.Run(10);
			Assert.False(star);
		}
		Assert.Equal(new[] { true, true, false }, slots.Select(s => s.enabled));
		Assert.Equal(2, Global.sh_num_star);
	}

	[Fact]
	public void ShopOpensBuysUpToFiveShowsHintsAndRefusesWithoutCoinsOrAtTheMax ()
	{
		Scene.New();
		Scene.Camera();
		// 20 coins, and upgrade 1 already at 4 of its maximum of 5.
		Global.num_monet = 20;
		Global.sh_shop_upg[1] = 4;
		sg_player_sneshok p = Player(0f);
		// INTER's own sg_shop toggles the menu_up panel; but_menu_vhod toggles the menu_game
		// panel.
		GameObject inter = Scene.Add("INTER", null, new Vector3(0f, 40f, 0f), typeof(BoxCollider2D), typeof(sg_shop));
		GameObject shop = Scene.Add("menu_up", inter.transform);
		GameObject game = Scene.Add("menu_game", inter.transform);
		GameObject menuButton = Scene.Add("but_menu_vhod", null, new Vector3(20f, 40f, 0f), typeof(BoxCollider2D), typeof(sg_shop));
		GameObject hint = Scene.Add("hint", shop.transform);
		CCText hintText = Scene.Label("hint_txt", hint.transform), coins = Scene.Label("coins", shop.transform);
		Animator noMoney = Scene.Add("no_money", shop.transform, default(Vector3), typeof(CCText), typeof(Animator)).GetComponent<Animator>();
		Animator max = Scene.Add("max", shop.transform, default(Vector3), typeof(CCText), typeof(Animator)).GetComponent<Animator>();
		var icons = new sg_shop[2];
		for (int i = 0; i < 2; i++) {
			sg_shop s = icons[i] = Scene.Add("icon_up_" + i, shop.transform, new Vector3(-10f + 20f * i, 20f, 0f), typeof(Animator), typeof(BoxCollider2D), typeof(sg_shop)).GetComponent<sg_shop>();
			s.text_up = Scene.Label("level", s.transform).gameObject;
			s.text_nomonet = noMoney.gameObject;
			s.text_maxup = max.gameObject;
			s.hint = hint;
			s.hint_txt = hintText.gameObject;
			s.text_nummonet = coins.gameObject;
			s.SOUND = Scene.Clips(1);
		}
		// Both panels are hidden only after every icon has been wired to them.
		shop.SetActive(false);
		game.SetActive(false);
		Func<int, string> level = i => icons[i].text_up.GetComponent<CCText>().Text;
		Action<GameObject> click = g => Scene.Click(g.transform.position);
		EngineHost.Step();

		click(inter);
		Assert.True(shop.activeSelf && !p.gameObject.activeSelf);
		// Hovering an icon shows the hint with that upgrade's description.
		Scene.MouseAt(icons[1].transform.position);
		EngineHost.Step();
		Assert.True(hint.activeSelf);
		Assert.Equal("The snowman loses less snow", hintText.Text);
		Assert.Equal("4", level(1));
		// Buying upgrade 1 raises it to 5 and costs 10, leaving 10 coins.
		click(icons[1].gameObject);
		Assert.Equal("5", level(1));
		Assert.Equal("10", coins.Text);
		Assert.Equal("shop_item_bay", icons[1].GetComponent<Animator>().currentState);
		// At level 5 the purchase is refused, and the max label plays not_money.
		click(icons[1].gameObject);
		Assert.Equal("not_money", max.currentState);
		// Upgrade 0 costs the last 10 coins. The second click is refused for lack of coins, so
		// no_money plays.
		click(icons[0].gameObject);
		click(icons[0].gameObject);
		Assert.Equal("not_money", noMoney.currentState);
		Assert.Equal(new[] { 1, 5, 0, 0, 0 }, Global.sh_shop_upg);
		Assert.Equal(0, Global.num_monet);

		// Closing the shop hides the panel and the hint, shows the player again, and refreshes the
		// HUD coin count to 0.
		click(inter);
		Assert.True(!shop.activeSelf && !hint.activeSelf && p.gameObject.activeSelf);
		Assert.Equal("0", GameObject.Find("num_monet").GetComponent<CCText>().Text);
		click(menuButton);
		Assert.True(game.activeSelf && !p.gameObject.activeSelf);
		click(menuButton);
		Assert.True(!game.activeSelf && p.gameObject.activeSelf);
	}
}
