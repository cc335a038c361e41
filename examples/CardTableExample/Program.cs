// The host's part for the memory table: builds what the scene holds (KartStol, the card prefab, the camera and the
// objects KartStol finds), runs frames and clicks cards as a player who remembers them, until level 0 is cleared.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Program
{
	static void Main ()
	{
		KartStol table = BuildTable();
		EngineHost.Run(90);
		// Maps each face sprite to one card known to show it; a card counts as seen once it is a
		// value here.
		var seen = new Dictionary<Sprite, Transform>();
		while (Global.violetta_livel == 0) {
			Transform first = Cards(table).First(c => !seen.ContainsValue(c));
			Sprite s = Face(first);
			// A remembered card with the same face completes the pair; otherwise any other card
			// not yet seen is picked.
			Transform second = seen.TryGetValue(s, out Transform known) ? known : Cards(table).First(c => c != first && !seen.ContainsValue(c));
			seen[s] = first;
			// On a match second is not stored, keeping one entry per face; a different face is
			// kept so that a later card showing it finds its partner.
			if (Face(second) != s) seen[Face(second)] = second;
			Click(first);
			Click(second);
			EngineHost.Run(60);
			// Each card prints as the index of its face in sprite_karta, from 0 to 13.
			Console.WriteLine("board: " + string.Join(" ", Cards(table).Select(c => table.sprite_karta.ToList().IndexOf(Face(c)))) + "  score: " + Global.num_score);
		}
		EngineHost.Run(90);
		// Violetta_Send's calls are recorded here in ExternalCall's form, such as
		// "violetta_level(1)" for level 1.
		Console.WriteLine("level " + Global.violetta_livel + ": " + Cards(table).Count() + " cards dealt, score " + Global.num_score
			+ ", page told " + string.Join(", ", Application.externalCalls));
	}

	/// <summary>
	/// What the table's scene holds; the tests build it the same way.
	/// </summary>
	public static KartStol BuildTable ()
	{
		GameObject cam = new GameObject("MainCamera") { tag = "MainCamera" };
		cam.AddComponent<Camera>().orthographicSize = 60f;
		// With orthographicSize 60 the view spans y from -90 to 30, and x from -30 to 130 on an
		// 800 by 600 screen.
		cam.transform.position = new Vector3(50f, -30f, -10f);
		new GameObject("SendVioletta").AddComponent<Violetta_Send>();
		new GameObject("violetta_fom_0").AddComponent<SpriteRenderer>();
		new GameObject("StarVse");

		GameObject card = EngineHost.NewPrefab("karta");
		foreach (string part in new[] { "shadow", "acter", "back" }) {
			var child = new GameObject(part);
			child.transform.parent = card.transform;
			child.AddComponent<SpriteRenderer>();
		}
		// 40 by 55 units, the size of each 40 by 55 pixel sprite at 1 pixel per unit.
		card.AddComponent<BoxCollider2D>().size = new Vector2(40f, 55f);
		card.AddComponent<Rigidbody2D>().isKinematic = true;
		AnimateCart animate = card.AddComponent<AnimateCart>();
		animate.time_rotate = 400f;
		animate.EF_SOUND = new[] { AudioClip.Create("flip", 4410, 1, 44100, false) };

		KartStol table = new GameObject("KartStol").AddComponent<KartStol>();
		table.karta = card;
		table.FX_heart = EngineHost.NewPrefab("FX_heart");
		table.sprite_karta = Enumerable.Range(0, 14).Select(i => Sprite.Create(new Texture2D(40, 55), new Rect(0, 0, 40, 55), Vector2.zero, 1f)).ToArray();
		table.num_kart = new int[14];
		table.trans_mouseover = new Transform[2];
		table.main_trans_mouseover = new Transform[2];
		table.sprite_fon = new Sprite[2];
		return table;
	}

	public static IEnumerable<Transform> Cards (KartStol table)
	{
		// Only cards whose BoxCollider2D is enabled are listed.
		return table.GetComponentsInChildren<AnimateCart>().Where(c => c.GetComponent<BoxCollider2D>().enabled).Select(c => c.transform);
	}

	public static Sprite Face (Transform card) { return card.Find("acter").GetComponent<SpriteRenderer>().sprite; }

	public static void Click (Transform card)
	{
		// The button is down for a single step at the card's screen point and then released; 30
		// frames pass before the next click.
		Input.mousePosition = Camera.main.WorldToScreenPoint(card.position);
		Input.SetMouseButton(0, true);
		EngineHost.Step();
		Input.SetMouseButton(0, false);
		EngineHost.Run(30);
	}
}
