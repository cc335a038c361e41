/*
 * Plays the card table (KartStol) by clicking its cards and stepping frames, then checks the
 * score, cards flipping back, matched pairs leaving and the next level being dealt. Both tests
 * start from Scene.New and Program.BuildTable and read the cards through Program.Cards and
 * Program.Face. ClearTable finishes a level by matching pairs until Global.violetta_livel changes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The memory table, built as its scene holds it and played with the mouse.
/// </summary>
public class CardTableTests
{
	static void ClearTable (KartStol table)
	{
		// The level number before any clicks; the loop stops once a cleared table has moved it on
		// to the next level.
		int level = Global.violetta_livel;
		while (Global.violetta_livel == level) {
			Transform a = Program.Cards(table).First();
			Program.Click(a);
			// Pairs the first remaining card with another card of the same face, so every round
			// scores one pair; the 30 frames after it give the pair time to leave before the next
			// pick.
			Program.Click(Program.Cards(table).First(c => c != a && Program.Face(c) == Program.Face(a)));
			EngineHost.Run(30);
		}
		// The same 90 frames the tests wait after building a table, so the next level's cards are
		// in place before the caller counts them.
		EngineHost.Run(90);
	}

	[Fact]
	public void MatchScoresMismatchFlipsBackAndAClearedTableDealsTheNextLevel ()
	{
		Scene.New();
		KartStol table = Program.BuildTable();
		EngineHost.Run(90);
		Transform a = Program.Cards(table).First();
		Transform other = Program.Cards(table).First(c => Program.Face(c) != Program.Face(a));
		Program.Click(a);
		Program.Click(other);
		EngineHost.Run(60);
		Assert.Equal(0, Global.num_score);
		Assert.Equal(new[] { 0, 0 }, new[] { a, other }.Select(c => c.GetComponent<AnimateCart>().Kart_Action));
		// Level 0 deals six cards, and the mismatch removed none of them.
		Assert.Equal(6, Program.Cards(table).Count());

		Program.Click(a);
		Program.Click(Program.Cards(table).First(c => c != a && Program.Face(c) == Program.Face(a)));
		Assert.Equal(100, Global.num_score);
		EngineHost.Run(130);
		Assert.False(a);
		// One pair matched, so two of the six cards are gone.
		Assert.Equal(4, Program.Cards(table).Count());

		ClearTable(table);
		Assert.Equal(1, Global.violetta_livel);
		// Three pairs at 100 points each: the one matched above and the two ClearTable found.
		Assert.Equal(300, Global.num_score);
		Assert.Equal(8, Program.Cards(table).Count());
		// Every face on the new table appears on exactly two cards.
		Assert.Equal(2, Program.Cards(table).GroupBy(Program.Face).Select(g => g.Count()).Distinct().Single());
		Assert.Equal(new[] { "violetta_level(2)" }, Application.externalCalls);

		// With one sprite more than the six cards need, some deal takes in the last sprite.
		bool last = false;
		for (int deal = 0; deal < 30 && !last; deal++) {
			Scene.New();
			table = Program.BuildTable();
			table.sprite_karta = table.sprite_karta.Take(4).ToArray();
			// One frame is enough here for the cards to carry their faces, so each try checks a
			// fresh deal drawn from the four kept sprites.
			EngineHost.Step();
			last = table.GetComponentsInChildren<AnimateCart>().Any(c => Program.Face(c.transform) == table.sprite_karta[3]);
		}
		Assert.True(last);
	}

	[Fact]
	public void PastLevelNineTheTableWrapsToZeroAndPostsToTheWallWithAVkId ()
	{
		Scene.New();
		Global.violetta_livel = 9;
		Global.vk_id = "42";
		KartStol table = Program.BuildTable();
		EngineHost.Run(90);
		// Level 9 deals 28 cards, which is fourteen pairs.
		Assert.Equal(28, Program.Cards(table).Count());
		ClearTable(table);
		Assert.Equal(0, Global.violetta_livel);
		// Fourteen pairs at 100 points each make the 1400 the wall post must contain.
		Assert.Contains(Application.externalCalls, c => c.StartsWith("PostToWall(") && c.Contains("1400"));
		Assert.Equal(6, Program.Cards(table).Count());
	}
}
