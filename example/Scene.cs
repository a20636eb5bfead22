// The start: does the Unity engine's part for the game's scripts, loading the scene that they look up and running the frames.
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using UnityEngine;

public static class Scene
{
	public static void Main()
	{
		Load();
		Engine.Run();
	}

	// The scene's objects and the prefabs that Game's fields hold; art and sounds are blank placeholders with a label.
	public static Game Load()
	{
		var game = Make("Game", 0, 0).AddComponent<Game>();
		game.gameObject.AddComponent<AudioSource>();
		foreach (var field in typeof(Game).GetFields().Where(field => field.FieldType == typeof(AudioClip)))
		{
			field.SetValue(game, Clip(field.Name));
		}
		game.DefendUp = Art("^");
		game.DefendRight = Art(">");
		game.DefendDown = Art("v");
		game.DefendLeft = Art("<");
		game.DefendBlank = Art("?");
		game.SceneBG = Art("SceneBG");
		game.CreditsBG = Art("CreditsBG");
		game.attackSwordMoveEnums = new List<SwordMoveEnum>();
		game.defenseSwordMoveEnums = new List<SwordMoveEnum>();

		game.Player = Fighter<Player>("Player", "Player", -4);
		game.Enemies = new List<GameObject> { Fighter<Enemy>("Ninja", "Enemy", 4), Fighter<Enemy>("Soldier", "Enemy", 4) };
		game.SwordNote = Make("SwordNote", 9.5f, 1.5f, game.DefendBlank, "SwordNote");
		var note = game.SwordNote.AddComponent<SwordNote>();
		note.DestroySpriteUp = Burst("^");
		note.DestroySpriteRight = Burst(">");
		note.DestroySpriteDown = Burst("v");
		note.DestroySpriteLeft = Burst("<");
		game.AttackLine = Make("AttackLine", -5, 1.5f, Art("|"), "AttackLine");
		game.Screen = Make("Screen", -9.5f, 2, Art("Screen"), "Screen");
		game.AttackCommand = Make("AttackCommand", -3, 0.5f);
		game.AttackCommand.AddComponent<AttackSwordMove>();
		game.CreditsScreen = Make("CreditsScreen", -4, 0.5f, Art("CreditsScreen"));
		game.PortraitRightMoveIn = Make("PortraitRightMoveIn", 3, 0);
		game.PortraitRightMoveIn.AddComponent<AudioSource>();
		game.PortraitLeftMoveIn = Make("PortraitLeftMoveIn", -8, 0, Art("PlayerPortrait"));
		game.PortraitRightMoveOut = Make("PortraitRightMoveOut", 3, 0);
		game.PortraitLeftMoveOut = Make("PortraitLeftMoveOut", -8, 0, Art("PlayerPortrait"));
		game.TopBar = Make("TopBar", -10, 3.5f, Art("TopBar"));
		game.BottomBar = Make("BottomBar", -10, -5, Art("BottomBar"));
		game.TsubaLogo = Make("TsubaLogo", -1.5f, 0.5f, Art("TsubaLogo"));
		game.ScoreScreen = Make("ScoreScreen", -6, -2, Art("Ninja      Soldier"));
		game.ScoreScreen.AddComponent<AudioSource>().clip = Clip("Tick");
		game.ScoreScreen.AddComponent<ScoreScreen>();
		Text("NinjaKillsText", -4.5f, -2, "x 0").transform.SetParent(game.ScoreScreen.transform);
		Text("SoldierKillsText", -1.25f, -2, "x 0").transform.SetParent(game.ScoreScreen.transform);

		Engine.Load(Make("Background", 5, 4.5f, game.SceneBG), game.gameObject, Make("TsubaLogo", -1.5f, 0.5f, Art("TsubaLogo")),
			Text("CounterText", -9.5f, 4.5f, ""), Text("CommandText", -3, 3, ""), Text("IntroText", -4, -3, ""), Text("CreditsText", -4, -4, ""),
			Cloud(-6), Cloud(4));
		return game;
	}

	static GameObject Fighter<T>(string name, string tag, float x) where T : SpritedEntity, new()
	{
		var fighter = Make(name, x, -1, Art(name), tag);
		fighter.AddComponent<AudioSource>();
		var entity = fighter.AddComponent<T>();
		entity.Idle = fighter.GetComponent<SpriteRenderer>().sprite;
		entity.Swipe = Art(name + "-swipe");
		entity.Death = new List<Sprite> { Art(name + "-hit"), Art(name + "-fall"), Art(name + "-dead") };
		entity.Portrait = Art(name + "Portrait");
		entity.UnsheathClip = Clip("Unsheath");
		entity.IntroClip = Clip(name + "Intro");
		return fighter;
	}

	static GameObject Cloud(float x)
	{
		var cloud = Make("Cloud", x, 4, Art("~cloud~"));
		cloud.AddComponent<Clouds>();
		return cloud;
	}

	static GameObject Text(string name, float x, float y, string text)
	{
		var made = Make(name, x, y);
		made.AddComponent<TextMesh>().text = text;
		return made;
	}

	static GameObject Make(string name, float x, float y, Sprite sprite = null, string tag = "Untagged")
	{
		var made = new GameObject(name) { tag = tag };
		made.transform.position = new Vector3(x, y);
		made.AddComponent<SpriteRenderer>().sprite = sprite;
		return made;
	}

	static List<Sprite> Burst(string move)
	{
		return new List<Sprite> { Art(move + "*"), Art("*") };
	}

	static Sprite Art(string name)
	{
		return new Sprite { name = name };
	}

	static AudioClip Clip(string name)
	{
		return new AudioClip { name = name };
	}
}
