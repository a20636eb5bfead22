using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Plays the example's scene through the stand-in engine's frames, with a fixed time step and pressed keys.
public class DuelTests
{
	const float Frame = 0.02f;
	readonly Game game = Scene.Load();

	public DuelTests()
	{
		Engine.Step(Frame);
	}

	float Line
	{
		get { return game.AttackLine.transform.position.x; }
	}

	static string Text(string name)
	{
		return GameObject.Find(name).GetComponent<TextMesh>().text;
	}

	static string Art(Component shown)
	{
		var sprite = shown.GetComponent<SpriteRenderer>().sprite;
		return sprite == null ? null : sprite.name;
	}

	string Move(SwordMoveEnum move)
	{
		return new[] { game.DefendUp, game.DefendRight, game.DefendDown, game.DefendLeft }[(int)move - 1].name;
	}

	static void Press(KeyCode key)
	{
		Engine.Step(Frame, key);
	}

	static void Until(Func<bool> done)
	{
		for (float waited = 0; !done(); waited += Frame)
		{
			Assert.True(waited < 30, "timed out");
			Engine.Step(Frame);
		}
	}

	static void Until(string command)
	{
		Until(() => Text("CommandText") == command);
	}

	static SwordNote[] Notes()
	{
		return GameObject.FindGameObjectsWithTag("SwordNote").Select(note => note.GetComponent<SwordNote>()).OrderBy(note => note.transform.position.x).ToArray();
	}

	// Waits until the leftmost note is inside the hitbox and presses its move; `each` looks at every frame on the way.
	SwordNote Strike(Action each = null)
	{
		SwordNote note = null;
		Until(() =>
		{
			if (each != null)
			{
				each();
			}
			var notes = Notes();
			return notes.Length > 0 && !(note = notes[0]).Destroyed && Math.Abs(note.transform.position.x - Line) < note.HitboxOffset;
		});
		Press(note.TranslateSwordMoveToInput(note.CorrectSwordMove));
		return note;
	}

	// Waits for a note and presses a key that is wrong for the leftmost one.
	static void StrikeWrong()
	{
		Until(() => Notes().Length > 0);
		var note = Notes()[0];
		Press(note.TranslateSwordMoveToInput(note.GetWrongSwordMoves()[0]));
	}

	int Defend()
	{
		int blocked = 0;
		do
		{
			Strike();
			blocked++;
		} while (Text("CommandText") != "Success!");
		return blocked;
	}

	void Win()
	{
		Press(KeyCode.Space);
		Defend();
		Until("Attack!");
		for (int struck = 0; struck < 4; struck++)
		{
			Strike();
		}
	}

	[Fact]
	public void TitleAsksForSpaceAndPlaysTheTheme()
	{
		Assert.Equal("Press space to start", Text("IntroText"));
		Assert.Equal("press escape for credits", Text("CreditsText"));
		Assert.True(GameObject.Find("CreditsText").transform.position.y < GameObject.Find("IntroText").transform.position.y);
		Assert.Same(game.ThemeSong, Engine.LastPlayed);
	}

	[Fact]
	public void EscapeShowsTheCreditsAndEscapeGoesBack()
	{
		Press(KeyCode.Escape);
		Assert.All(new[] { "CommandText", "IntroText", "CreditsText" }, name => Assert.Equal("", Text(name)));
		Assert.Equal("CreditsBG", Art(GameObject.Find("Background").transform));
		Assert.NotNull(GameObject.Find("CreditsScreen(Clone)"));
		Assert.Null(GameObject.Find("TsubaLogo"));
		Assert.Same(game.CreditsClip, Engine.LastPlayed);

		Press(KeyCode.Escape);
		Assert.Equal("Press space to start", Text("IntroText"));
		Assert.Equal("press escape for credits", Text("CreditsText"));
		Assert.Equal("SceneBG", Art(GameObject.Find("Background").transform));
		Assert.Null(GameObject.Find("CreditsScreen(Clone)"));
		Assert.NotNull(GameObject.Find("TsubaLogo(Clone)"));
	}

	[Fact]
	public void SpaceStartsADuelWithItsIntro()
	{
		Press(KeyCode.Space);
		Assert.Null(GameObject.Find("TsubaLogo"));
		Assert.NotNull(GameObject.FindGameObjectWithTag("Player"));
		var enemy = Assert.Single(GameObject.FindGameObjectsWithTag("Enemy")).GetComponent<Enemy>();
		Assert.Equal("heads: 0", Text("CounterText"));
		Assert.Same(game.StartSong, Engine.LastPlayed);

		Until(() => GameObject.Find("TopBar(Clone)") != null);
		Assert.NotNull(GameObject.Find("BottomBar(Clone)"));
		Assert.Same(enemy.Portrait, GameObject.Find("PortraitRightMoveIn(Clone)").GetComponent<SpriteRenderer>().sprite);
		Assert.Same(enemy.IntroClip, Engine.LastPlayed);
		Until("Get ready!");
		Assert.All(new[] { "TopBar(Clone)", "BottomBar(Clone)", "PortraitRightMoveIn(Clone)", "PortraitLeftMoveOut(Clone)" }, name => Assert.Null(GameObject.Find(name)));
		Until("Defend!");
	}

	[Fact]
	public void DefendingBlocksEachNoteOnceItShowsItsMove()
	{
		Press(KeyCode.Space);
		for (int blocked = 1; blocked <= 4; blocked++)
		{
			var note = Strike(() => Assert.All(Notes().Where(coming => !coming.Destroyed), coming =>
				Assert.Equal(coming.transform.position.x < Line + 6 ? Move(coming.CorrectSwordMove) : "?", Art(coming))));
			Assert.True(note.Destroyed);
			Assert.Equal(SwordNoteTypeEnum.Defending, note.SwordNoteType);
			Assert.Equal(blocked == 4 ? "Success!" : "", Text("CommandText"));
			Assert.Same(blocked == 4 ? game.ChangePhase : game.DefendClip, Engine.LastPlayed);
		}
		Until("Memorize!");
	}

	[Fact]
	public void StrikingTheFourMemorizedMovesWinsTheDuel()
	{
		Press(KeyCode.Space);
		Defend();
		Until("Memorize!");
		Until("");
		var moves = string.Join("       ", game.attackSwordMoveEnums.Select(Move));
		Assert.Contains(Engine.View(), row => row.Contains(moves));
		Until("Attack!");
		Assert.DoesNotContain(Engine.View(), row => row.Contains(moves));

		foreach (var move in game.attackSwordMoveEnums.ToList())
		{
			var note = Strike(() => Assert.All(Notes().Where(coming => !coming.Destroyed), coming => Assert.Equal("?", Art(coming))));
			Assert.Equal(move, note.CorrectSwordMove);
		}
		var enemy = GameObject.FindGameObjectWithTag("Enemy");
		Assert.Equal("Victory!", Text("CommandText"));
		Assert.Same(game.VictorySound, Engine.LastPlayed);
		Assert.Equal(1, game.Counter);
		Assert.Equal(enemy.name.StartsWith("Ninja") ? (1, 0) : (0, 1), (game.NinjaCounter, game.SoldierCounter));
		Until(() => Art(enemy.transform) == enemy.GetComponent<Enemy>().Death.Last().name);
		Until(() => Text("IntroText") == "Press space for the next duel!");

		Press(KeyCode.Space);
		Assert.Equal("heads: 1", Text("CounterText"));
		Assert.Equal(5, Defend());
	}

	[Fact]
	public void AWrongDefenceLosesAndTheScoreScreenCountsTheHeads()
	{
		Win();
		var killed = GameObject.FindGameObjectWithTag("Enemy").name;
		Until(() => Text("IntroText") == "Press space for the next duel!");
		Press(KeyCode.Space);
		StrikeWrong();
		Assert.Same(game.DeathSound, Engine.LastPlayed);
		var player = GameObject.FindGameObjectWithTag("Player");
		Until(() => Art(player.transform) == "Player-dead");
		Until("Defeat!");
		Assert.Equal("Press space for the next duel!", Text("IntroText"));
		Until(() => GameObject.Find("ScoreScreen(Clone)") != null && game.Counter == 0);
		Assert.Equal(killed.StartsWith("Ninja") ? "x 1" : "x 0", Text("NinjaKillsText"));
		Assert.Equal(killed.StartsWith("Soldier") ? "x 1" : "x 0", Text("SoldierKillsText"));
		Assert.Equal((0, 0), (game.NinjaCounter, game.SoldierCounter));

		// The credits hide the score screen and bring the duel's texts back, without the logo.
		Press(KeyCode.Escape);
		Assert.Equal("", Text("CommandText"));
		Assert.Equal(0, GameObject.Find("ScoreScreen(Clone)").transform.localScale.x);
		Press(KeyCode.Escape);
		Assert.Equal("Defeat!", Text("CommandText"));
		Assert.Equal(1, GameObject.Find("ScoreScreen(Clone)").transform.localScale.x);
		Assert.Null(GameObject.Find("TsubaLogo(Clone)"));
	}

	[Fact]
	public void AWrongOrMissedStrikeGivesMissedAndANewDefence()
	{
		Press(KeyCode.Space);
		Defend();
		Until("Attack!");
		StrikeWrong();
		Assert.Equal("Missed!", Text("CommandText"));
		Assert.Same(game.AttackFailedClip, Engine.LastPlayed);
		Assert.Empty(Notes());

		Until("Defend!");
		Defend();
		Until("Attack!");
		Until("Missed!");
	}

	[Fact]
	public void CloudsDriftRightAndComeBackFromTheLeft()
	{
		var cloud = GameObject.Find("Cloud").transform;
		var x = cloud.position.x;
		Engine.Step(1);
		Assert.Equal(x + 0.12f, cloud.position.x, 3);
		cloud.position = new Vector3(14.9f, 4);
		Engine.Step(1);
		Assert.Equal(-30, cloud.position.x);
	}

	[Fact]
	public void OnlyTheLeftmostNoteTakesAKeyAndOnlyInsideTheHitbox()
	{
		Press(KeyCode.Space);
		Until(() => Notes().Length > 0 && Art(Notes()[0]) != "?");
		var first = Notes()[0];
		var key = first.TranslateSwordMoveToInput(first.CorrectSwordMove);
		Press(key);
		Assert.False(first.Destroyed);
		Assert.Same(game.ChangePhase, Engine.LastPlayed);

		Until(() => Notes().Length > 1 && Math.Abs(first.transform.position.x - Line) < first.HitboxOffset);
		var second = Notes()[1];
		second.CorrectSwordMove = first.GetWrongSwordMoves()[0];
		Press(key);
		Assert.True(first.Destroyed);
		// While the blocked note plays its break, another key neither scores it again nor fails it.
		Press(second.TranslateSwordMoveToInput(second.CorrectSwordMove));
		Assert.False(second.Destroyed);
		Assert.Same(game.DefendClip, Engine.LastPlayed);

		// Past the hitbox its key does nothing either; the note passes x -8 unblocked, and that loses the duel.
		Until(() => second.transform.position.x < Line - second.HitboxOffset);
		Press(second.TranslateSwordMoveToInput(second.CorrectSwordMove));
		Assert.False(second.Destroyed);
		Until(() => second.transform.position.x < -8);
		Assert.Same(game.DeathSound, Engine.LastPlayed);
		Until("Defeat!");
	}

	[Fact]
	public void AttackPatternsUseAllFourMovesAndAreFourPlusHeadsLong()
	{
		Press(KeyCode.Space);
		var enemy = GameObject.FindGameObjectWithTag("Enemy").GetComponent<Enemy>();
		var patterns = Enumerable.Range(0, 50).Select(pattern => enemy.AttackPattern).ToList();
		Assert.All(patterns, pattern => Assert.Equal(4, pattern.Count));
		Assert.Equal(4, patterns.SelectMany(pattern => pattern).Distinct().Count());
	}
}
