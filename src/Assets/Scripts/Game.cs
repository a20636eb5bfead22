/*
 * Runs the whole duel loop. Update starts a duel on Space, spawning a player and a random enemy,
 * and ShowIntroScene then chains into StartDefendRound. Escape toggles credits between duels. Each
 * round coroutine spawns SwordNote objects, and the public success and failure methods move play
 * on. A fully parried pattern starts StartAttackRound, a missed attack restarts the defend round,
 * a failed parry ends the duel with a score screen, and four hits count a kill. GameStarted gates
 * input between duels, and the kill counters carry across duels until something zeroes them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Game : MonoBehaviour {

	public GameObject DefendCommand = null;
	public GameObject AttackCommand = null;
	public GameObject Screen = null;
	public GameObject AttackLine = null;
	public GameObject SwordNote = null;

	public AudioClip DeathSound = null;
	public AudioClip VictorySound = null;
	public AudioClip ThemeSong = null;
	public AudioClip StartSong = null;
	public AudioClip DefendClip = null;
	public AudioClip AttackClip = null;
	public AudioClip ChangePhase = null;
	public AudioClip MemorizeClip = null;
	public AudioClip AttackFailedClip = null;
	public AudioClip MemorizeTextClip = null;
	public AudioClip CreditsClip = null;

    public GameObject Player = null;
	public GameObject CreditsScreen = null;
	public GameObject PortraitRightMoveIn = null;
	public GameObject PortraitLeftMoveIn = null;
	public GameObject PortraitRightMoveOut = null;
	public GameObject PortraitLeftMoveOut = null;
	public GameObject TopBar = null;
	public GameObject BottomBar = null;
	public GameObject TsubaLogo = null;
	public GameObject ScoreScreen = null;	
	/// <summary>
	/// SpawnEnemy picks one of these prefabs at random. Names containing Soldier or Ninja feed the
	/// matching tallies.
	/// </summary>
	public List<GameObject> Enemies = null;	

	Enemy enemyScript = null;	
	GameObject currentScreen = null;
	GameObject currentAttackLine = null;
	GameObject currentCreditsScreen = null;
	
	/// <summary>
	/// Set on a miss. The round coroutines read these to stop spawning notes mid-round, and reset
	/// them when the round ends.
	/// </summary>
	bool attackFailed = false;
	bool defendFailed = false;
	AudioSource audioPlayer = null;

	/// <summary>
	/// True until the first duel starts. Only while it is true does closing the credits bring the
	/// logo back.
	/// </summary>
	public bool firstTime = true;
	public float TimeTaken = 0;

	bool attackRound = false;
	bool defendRound = false;

    public List<SwordMoveEnum> attackSwordMoveEnums;
    public List<SwordMoveEnum> defenseSwordMoveEnums;    

	public Sprite DefendUp = null;
	public Sprite DefendRight = null;
	public Sprite DefendDown = null;
	public Sprite DefendLeft = null;
	public Sprite DefendBlank = null;
	public Sprite SceneBG = null;
	public Sprite CreditsBG = null;
	
	public bool GameStarted = false;
	public bool showingCredits = false;
	/// <summary>
	/// Kills this run. It also lengthens each enemy pattern, which has 4 + Counter moves.
	/// </summary>
	public int Counter = 0;
	public int NinjaCounter = 0;
	public int SoldierCounter = 0;
	/// <summary>
	/// Parries or hits landed in the current round. These are compared with the pattern length to
	/// detect a cleared round.
	/// </summary>
	int defendMovesSuccesful = 0;
	int attackMovesSuccesful = 0;

	string tempCommandText = string.Empty;
	
	/// <summary>
	/// Plays the theme on this object's AudioSource and shows the start prompt with the credits
	/// hint.
	/// </summary>
	public void Start()
	{
		Debug.Log("Game started");		
		this.audioPlayer = this.GetComponent<AudioSource>();
		this.audioPlayer.clip = this.ThemeSong;
		this.audioPlayer.Play ();
		
		SetIntroText("Press space to start");	
	}
	
	public void Update()
	{
			// Space starts a duel only between duels. GameStarted stays true until a kill or
			// defeat coroutine clears it.
			if (Input.GetKeyDown(KeyCode.Space) && !this.GameStarted) 
			{	
				SetIntroText (string.Empty);
				// Removes the scene logo, any clone made on leaving credits, and any score screen
				// left from the last defeat.
				Destroy (GameObject.Find ("TsubaLogo"));
				Destroy (GameObject.Find ("TsubaLogo(Clone)"));
				Destroy (GameObject.Find ("ScoreScreen(Clone)"));
				SetCounterText (this.Counter.ToString ());
				// Clears the previous duel's pair, found by their Player and Enemy tags, before
				// new ones spawn.
				DeletePlayer ();
				DeleteEnemy ();
				SpawnPlayer ();
				SpawnEnemy ();
				this.audioPlayer.clip = this.StartSong;
				this.audioPlayer.Play ();
				this.firstTime = false;	
				this.GameStarted = true;
				StartCoroutine(ShowIntroScene());
			}
		// Opens credits only while no duel runs and credits are closed. The else branch closes
		// them.
		if (Input.GetKeyDown (KeyCode.Escape) && this.GameStarted == false && this.showingCredits == false) 
		{
			var commandTextObject = GameObject.Find ("CommandText");
			TextMesh text = commandTextObject.GetComponent<TextMesh> ();
			this.tempCommandText = text.text;
			text.text = string.Empty;
			var backgroundObject = GameObject.Find ("Background");
			SpriteRenderer renderer = backgroundObject.GetComponent<SpriteRenderer> ();
			renderer.sprite = this.CreditsBG;
			Destroy (GameObject.Find ("TsubaLogo"));
			Destroy (GameObject.Find ("TsubaLogo(Clone)"));
			this.audioPlayer.clip = this.CreditsClip;
			this.audioPlayer.Play ();
			this.currentCreditsScreen = Instantiate (this.CreditsScreen) as GameObject;
			
			// The score screen is hidden by zero scale rather than destroyed, so closing credits
			// can restore it at scale 1.
			if (GameObject.Find ("ScoreScreen(Clone)") != null) {
				GameObject.Find ("ScoreScreen(Clone)").transform.localScale = new Vector3 (0.0f, 0.0f, 0.0f);
			}
			SetIntroText (string.Empty);
			this.showingCredits = true;
		} 
		else if (Input.GetKeyDown (KeyCode.Escape) && this.GameStarted == false && this.showingCredits == true) 
		{
						var commandTextObject = GameObject.Find ("CommandText");
						TextMesh text = commandTextObject.GetComponent<TextMesh> ();
						text.text = this.tempCommandText;
						var backgroundObject = GameObject.Find ("Background");
						
						// The logo is recreated only if no duel has started yet, because starting
						// a duel destroys it.
						if (this.firstTime) 
						{
								Instantiate (this.TsubaLogo);			
						}
						
						SpriteRenderer renderer = backgroundObject.GetComponent<SpriteRenderer> ();
						renderer.sprite = this.SceneBG;
						Destroy (this.currentCreditsScreen);
						
						if (GameObject.Find ("ScoreScreen(Clone)") != null) {
								GameObject.Find ("ScoreScreen(Clone)").transform.localScale = new Vector3 (1, 1, 1);
						}
						this.showingCredits = false;
						SetIntroText ("Press space to start");						
				}
	}

	/// <summary>
	/// Intro cutscene: bars and portraits slide in with the enemy's portrait and intro voice,
	/// move-out copies replace them, and all are destroyed in stages. The defend round is handed
	/// off about 3 s after the start.
	/// </summary>
	public IEnumerator ShowIntroScene()
	{
		SetCommandText(string.Empty);
		yield return new WaitForSeconds(0.5f);
		// The Enemy tag is looked up only after the 0.5 s wait. By then Destroy has removed the
		// previous duel's enemy at the end of an earlier frame.
		var enemy = GameObject.FindGameObjectWithTag("Enemy");		
		var topBar = Instantiate(this.TopBar) as GameObject;
        var bottomBar = Instantiate(this.BottomBar) as GameObject;
        var portraitRightMoveIn = Instantiate(this.PortraitRightMoveIn) as GameObject;
		portraitRightMoveIn.GetComponent<SpriteRenderer>().sprite = enemy.GetComponent<SpritedEntity>().Portrait;
		portraitRightMoveIn.GetComponent<AudioSource>().clip = enemy.GetComponent<SpritedEntity>().IntroClip;
		portraitRightMoveIn.GetComponent<AudioSource>().Play();
        var portraitLeftMoveIn = Instantiate(this.PortraitLeftMoveIn) as GameObject;
		yield return new WaitForSeconds(1);	
		// The move-in portraits are blanked, not destroyed, while the move-out copies play. They
		// are destroyed a second later.
		portraitRightMoveIn.GetComponent<SpriteRenderer>().sprite = null;
		portraitLeftMoveIn.GetComponent<SpriteRenderer>().sprite = null;
        var portraitRightMoveOut = Instantiate(this.PortraitRightMoveOut) as GameObject;
		portraitRightMoveOut.GetComponent<SpriteRenderer>().sprite = enemy.GetComponent<SpritedEntity>().Portrait;
        var portraitLeftMoveOut = Instantiate(this.PortraitLeftMoveOut) as GameObject;
		yield return new WaitForSeconds(0.5f);
		Destroy(topBar);
		Destroy(bottomBar);
		Destroy(portraitRightMoveOut);
		Destroy(portraitLeftMoveOut);
		yield return new WaitForSeconds(1f);
		Destroy(portraitRightMoveIn);
		Destroy(portraitLeftMoveIn);
		SetCommandText("Get ready!");
		StartCoroutine(StartDefendRound());		
	}
	
	/// <summary>
	/// Defend phase: after 2.5 s of prompts, it spawns one Defending note per move of a fresh enemy
	/// pattern, 0.3 to 1.5 s apart.
	/// </summary>
	private IEnumerator StartDefendRound()
	{
		yield return new WaitForSeconds (1.0f);
		this.audioPlayer.clip = this.ChangePhase;
		this.audioPlayer.Play ();
		Debug.Log(" Starting DEFEND");
		SetCommandText("Defend!");
		yield return new WaitForSeconds (1.5f);
		SetCommandText(string.Empty);
		
		this.defenseSwordMoveEnums.Clear();
		defendMovesSuccesful = 0;
		defendFailed = false;
		
		// Each read of AttackPattern builds a new random list, so this read fixes the sequence the
		// notes use.
		defenseSwordMoveEnums = enemyScript.AttackPattern;
		

		currentScreen = Instantiate(Screen) as GameObject;
		currentAttackLine = Instantiate(AttackLine) as GameObject;
		foreach (var swordMove in this.defenseSwordMoveEnums)
		{
			if(!defendFailed)
			{
				var currentSwordNote = Instantiate (this.SwordNote) as GameObject;
				currentSwordNote.GetComponent<SwordNote>().CorrectSwordMove = swordMove;	
				currentSwordNote.GetComponent<SwordNote>().SwordNoteType = SwordNoteTypeEnum.Defending;
				yield return new WaitForSeconds(UnityEngine.Random.Range (0.3f, 1.5f));
			}
		}
		defendFailed = false;
		yield return new WaitForSeconds(2f);
	}
	
	/// <summary>
	/// Attack phase: it makes four random moves and shows them as a row of icons for 2 s to
	/// memorize. It then removes the icons and spawns one Attacking note per move, 0.3 to 1.0 s
	/// apart.
	/// </summary>
	private IEnumerator StartAttackRound()
	{
		yield return new WaitForSeconds (2.0f);
		Debug.Log(" Starting ATTACK");		
		attackSwordMoveEnums.Clear();
		attackMovesSuccesful = 0;
		attackFailed = false;
		for(int i = 0; i<4; i++)
		{	
			
			// Integer Random.Range excludes its maximum, so the cast yields enum values 1 to 4.
			attackSwordMoveEnums.Add((SwordMoveEnum)(UnityEngine.Random.Range (1, 5)));
		}
		currentScreen = Instantiate(Screen) as GameObject;
		this.audioPlayer.clip = this.MemorizeTextClip;
		this.audioPlayer.Play ();
		SetCommandText ("Memorize!");
		yield return new WaitForSeconds (1.5f);
		this.audioPlayer.clip = this.MemorizeClip;
		this.audioPlayer.Play ();
		SetCommandText (string.Empty);
		int index = 0;
		List<GameObject> swordMoves = new List<GameObject>();
		foreach (var swordMove in this.attackSwordMoveEnums)
		{		
	
			// Icons are spaced 2 units along x from the prefab's position: indexes 0 to 3 give
			// offsets 0, 2, 4 and 6.
			var currentSwordMove = Instantiate (this.AttackCommand, this.AttackCommand.transform.position + (index * new Vector3(2,0)), this.AttackCommand.transform.rotation) as GameObject;
			swordMoves.Add(currentSwordMove);               
			currentSwordMove.GetComponent<AttackSwordMove>().SetSwordMoveTexture(swordMove);          
			
			index++;
		}

		index = 0;
		yield return new WaitForSeconds(2f);
		
		foreach (var swordMove in swordMoves)
		{		
	
			Destroy(swordMove);          
		}
		
		currentAttackLine = Instantiate(AttackLine) as GameObject;
		SetCommandText("Attack!");


		foreach (var swordMove in this.attackSwordMoveEnums)
		{		
		// A missed attack stops further note spawns. AttackSwordMoveFailure has already started a
		// new defend round.
		if(!attackFailed)
		{
			var currentSwordNote = Instantiate (this.SwordNote) as GameObject;
			
			currentSwordNote.GetComponent<SwordNote>().CorrectSwordMove = swordMove;	
			currentSwordNote.GetComponent<SwordNote>().SwordNoteType = SwordNoteTypeEnum.Attacking;
			yield return new WaitForSeconds(UnityEngine.Random.Range (0.3f, 1.0f));
		}
		}

		attackFailed = false;
		yield return new WaitForSeconds(2f);
	}
	
	/// <summary>
	/// Known messages each get their own x position. Any other text, empty included, goes to x =
	/// -3, and y and z are kept.
	/// </summary>
	public void SetCommandText(string text)
	{
		var commandTextObject = GameObject.Find("CommandText");
		TextMesh commandTextMesh =  commandTextObject.GetComponent<TextMesh>();

		switch (text) 
		{
			case "Get ready!":
				commandTextMesh.transform.position = new Vector3(-4.1f,commandTextMesh.transform.position.y, commandTextMesh.transform.position.z);
			break;
			case "Memorize!":
				commandTextMesh.transform.position = new Vector3(-3.9f,commandTextMesh.transform.position.y, commandTextMesh.transform.position.z);
			break;
			case "Victory!":
				commandTextMesh.transform.position = new Vector3(-3.4f,commandTextMesh.transform.position.y, commandTextMesh.transform.position.z);
			break;
			case "Success!":
				commandTextMesh.transform.position = new Vector3(-3.50488f,commandTextMesh.transform.position.y, commandTextMesh.transform.position.z);
			break;
			default:
				commandTextMesh.transform.position = new Vector3(-3,commandTextMesh.transform.position.y, commandTextMesh.transform.position.z);
			break;
			}
		commandTextMesh.text = text;	
	}
	
	/// <summary>
	/// The next-duel prompt moves to a fixed spot. Any other text moves to x = -4.093618 at its
	/// current height.
	/// </summary>
	public void SetIntroText(string text)
	{
		var introTextObject = GameObject.Find("IntroText");
		var creditsTextObject = GameObject.Find("CreditsText");
		TextMesh introTextMesh =  introTextObject.GetComponent<TextMesh>();
		TextMesh creditsTextMesh = creditsTextObject.GetComponent<TextMesh>();

		switch (text) 
		{
			case "Press space for the next duel!":
				introTextMesh.transform.position = new Vector3(-5.860701f,-3.158959f, introTextMesh.transform.position.z);
			break;
			default:
				introTextMesh.transform.position = new Vector3(-4.093618f,introTextMesh.transform.position.y, introTextMesh.transform.position.z);
			break;
			}
		introTextMesh.text = text;	

		// An empty prompt also hides the credits hint, so both vanish together during a duel.
		if (text == string.Empty) 
		{
			creditsTextMesh.text = string.Empty;
		} 
		else 			
		{
			creditsTextMesh.text = "press escape for credits";	
		}

		// The credits hint always sits one unit below the intro text. For example, an intro at y
		// -3.158959 puts it at -4.158959.
		creditsTextObject.transform.position = new Vector3(creditsTextObject.transform.position.x,introTextObject.transform.position.y - 1,creditsTextObject.transform.position.z);
	}
	
	public void SetCounterText(string text)
	{
		var counterTextObject = GameObject.Find("CounterText");
		
		TextMesh counterTextMesh =  counterTextObject.GetComponent<TextMesh>();
		counterTextMesh.text = "heads: " + text;						
	}
	
	public void SpawnPlayer()
	{
		Instantiate(Player);
	}
	
	public void SpawnEnemy()
	{
		// Integer Range excludes the maximum, so indexes 0 to Count-1 are possible. With an empty
		// list, Range returns 0 and the index lookup throws.
		var randomInt = UnityEngine.Random.Range(0, this.Enemies.Count);
		var enemy = Instantiate (this.Enemies [randomInt]) as GameObject;
		this.enemyScript = enemy.GetComponent<Enemy> ();
	}
	
	public void DeletePlayer()
	{
		Destroy(GameObject.FindGameObjectWithTag("Player"));
	}
	
	public void DeleteEnemy()
	{
		Destroy (GameObject.FindGameObjectWithTag ("Enemy"));
	}
	
	/// <summary>
	/// Mirrors an object's x position across zero by translating it by -2x. For example, an
	/// unrotated object at x = 3 moves by -6 to x = -3.
	/// </summary>
	public void FlipGameObject(string tagName)
	{
        var gameObject = GameObject.FindGameObjectWithTag(tagName);
		gameObject.transform.Translate(gameObject.transform.position.x * -2,0,0);
	}
	
	public void OrientateGameObject(string tagName)
	{
        var gameObject = GameObject.FindGameObjectWithTag(tagName);
		gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x * -1,
			gameObject.transform.localScale.y, gameObject.transform.localScale.z);
	}
	
	public void SetObjectSprite(string tagName, ActionTypes actionType)
	{
		var gameObject = GameObject.FindGameObjectWithTag(tagName);
		var scriptComponent = gameObject.GetComponent<SpritedEntity>();
		scriptComponent.SetSprite(actionType);	
	}
	
	/// <summary>
	/// Plays a one-second swipe, returns to idle for half a second, then negates scale x so the
	/// sprite faces the other way.
	/// </summary>
	public IEnumerator AnimateAttackAndOrientateObject(string tagName)
	{
		SetObjectSprite(tagName, ActionTypes.Swipe);
		yield return new WaitForSeconds(1);
		SetObjectSprite(tagName, ActionTypes.Idle);
		yield return new WaitForSeconds(0.5f);
		OrientateGameObject(tagName);
	}
	
	/// <summary>
	/// Each call counts one parry. When the count equals the pattern length, 4 + Counter, both
	/// fighters swap sides and strike, the defend objects are destroyed, and the attack round
	/// starts.
	/// </summary>
	public void DefendSwordMoveSuccesful()
	{
		defendMovesSuccesful++;
		this.audioPlayer.clip = this.DefendClip;
		this.audioPlayer.Play ();
		if (defendMovesSuccesful == enemyScript.AttackPattern.Count) 
		{		
			defendMovesSuccesful = 0;
			FlipGameObject ("Player");
			FlipGameObject ("Enemy");			
			StartCoroutine (AnimateAttackAndOrientateObject ("Player"));
			StartCoroutine (AnimateAttackAndOrientateObject ("Enemy"));
			SetCommandText ("Success!");
			Destroy (currentScreen);
			foreach (var swordNote in GameObject.FindGameObjectsWithTag ("SwordNote")) {
				Destroy (swordNote);
			}
			Destroy (currentAttackLine);

			attackFailed = false;

			this.audioPlayer.clip = this.ChangePhase;
			this.audioPlayer.Play ();

			StartCoroutine (StartAttackRound ());
		}
	}
	
	/// <summary>
	/// A failed parry ends the duel: the round's objects go, the player plays the death frames
	/// while the enemy strikes, and ShowContinueText follows.
	/// </summary>
	public void DefendSwordMoveFailure()
	{	
		defendFailed = true;
		Destroy(currentScreen);
		foreach (var swordNote in GameObject.FindGameObjectsWithTag ("SwordNote")) {
			Destroy (swordNote);
		}
		Destroy (currentAttackLine);
		FlipGameObject ("Player");
		SetObjectSprite("Player", ActionTypes.Death);
		FlipGameObject ("Enemy");
		StartCoroutine(AnimateAttackAndOrientateObject("Enemy"));
		this.audioPlayer.clip = this.DeathSound;
		this.audioPlayer.Play ();
		StartCoroutine (ShowContinueText());

	}

	/// <summary>
	/// Clearing GameStarted re-enables Space. ShowScoreScreen then checks whether Space was pressed
	/// during its 2 s wait.
	/// </summary>
	public IEnumerator ShowContinueText()
	{
		yield return new WaitForSeconds(2f);
		this.GameStarted = false;	
		SetCommandText ("Defeat!");
		SetIntroText ("Press space for the next duel!");
		StartCoroutine (ShowScoreScreen ());
	}

	/// <summary>
	/// If no new duel has started within 2 s, the score screen appears and zeroes the counts
	/// itself. Otherwise the counts are zeroed here, so the new duel starts fresh.
	/// </summary>
	public IEnumerator ShowScoreScreen()
	{
		yield return new WaitForSeconds(2f);
		if (!this.GameStarted) 
		{
			Instantiate (this.ScoreScreen);
		} 
		else 
		{
			this.Counter = 0;
			this.NinjaCounter = 0;
			this.SoldierCounter = 0;
			SetCounterText (this.Counter.ToString ());
		}
	}
	
	/// <summary>
	/// Each call counts one hit. The fourth hit, matching the four-move attack pattern, wins the
	/// duel, raises Counter and the type tally, and reopens the next-duel prompt 2 s later.
	/// </summary>
	public void AttackSwordMoveSuccesful()
	{
		attackMovesSuccesful ++;
		this.audioPlayer.clip = this.AttackClip;
		this.audioPlayer.Play ();
		if(attackMovesSuccesful == 4)
		{
			FlipGameObject("Player");
			FlipGameObject("Enemy");			
			StartCoroutine(AnimateAttackAndOrientateObject("Player"));
			attackMovesSuccesful = 0;
			Destroy(currentScreen);
			foreach (var swordNote in GameObject.FindGameObjectsWithTag ("SwordNote")) {
				Destroy(swordNote);           
			}
			Destroy(currentAttackLine);
			SetCommandText("Victory!");
			SetObjectSprite("Enemy", ActionTypes.Death);
			this.audioPlayer.clip = this.VictorySound;
			this.audioPlayer.Play ();
			attackFailed = false;
            Counter++;
            GameObject enemy = GameObject.FindGameObjectWithTag("Enemy");
            // Instantiated enemies carry their prefab name plus (Clone), so this name test picks
            // the type. A name with neither word adds to Counter only.
            if (enemy.name.Contains ("Soldier")) 
			{
                SoldierCounter++;
            }
            if (enemy.name.Contains ("Ninja")) 
			{
                NinjaCounter++;
            }
            StartCoroutine (ShowKillText ());
		}
	}

	/// <summary>
	/// Unlike a defeat, a kill shows no score screen, so the counters carry into the next duel.
	/// </summary>
	public IEnumerator ShowKillText()
	{
		yield return new WaitForSeconds(2f);
		SetIntroText("Press space for the next duel!");
		this.GameStarted = false;
	}
	
	/// <summary>
	/// A missed attack costs only the turn: both fighters swap and strike, the attack objects are
	/// found by tag and removed, and a new defend round begins.
	/// </summary>
	public void AttackSwordMoveFailure()
	{
		attackFailed = true;
		SetCommandText ("Missed!");
		this.audioPlayer.clip = this.AttackFailedClip;
		this.audioPlayer.Play ();
		FlipGameObject("Player");
		FlipGameObject("Enemy");			
		StartCoroutine(AnimateAttackAndOrientateObject("Player"));
		StartCoroutine( AnimateAttackAndOrientateObject("Enemy"));
		Destroy(GameObject.FindGameObjectWithTag("Screen"));
		foreach (var swordNote in GameObject.FindGameObjectsWithTag ("SwordNote")) {
			Destroy(swordNote);           
		}
				
		Destroy(GameObject.FindGameObjectWithTag("AttackLine"));
		StartCoroutine (StartDefendRound());
	}
	
	
	
}
