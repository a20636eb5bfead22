/*
 * Animates the defeat score screen. On Start it finds Game and counts the ninja tally up one step
 * per 0.1 s, with a sound each step. It then runs the same count for soldiers and finally zeroes
 * all three Game counters.
 */
using UnityEngine;
using System.Collections;

public class ScoreScreen : MonoBehaviour {

	Game currentGame = null;
	GameObject currentGameObject = null;
	AudioSource currentAudio = null;

	// Use this for initialization
	void Start () {
		this.currentGameObject = GameObject.Find ("Game");
		this.currentGame = this.currentGameObject.GetComponent<Game> ();
		this.currentAudio = GetComponent<AudioSource> ();
		Debug.Log ("starting routine");
		StartCoroutine (CountNinjas ());
	}

	public IEnumerator CountNinjas()
	{
		Debug.Log ("counting ninjas: " + this.currentGame.NinjaCounter);
		var ninjaTextMesh = this.transform.FindChild ("NinjaKillsText").GetComponent<TextMesh> ();
		int i = 1;
		while (i < this.currentGame.NinjaCounter + 1) 
		{
			this.currentAudio.Play ();
			ninjaTextMesh.text = "x " + i;
			yield return new WaitForSeconds(0.1f);
			i++;
		}
		StartCoroutine(CountSoldiers ());
	}

	public IEnumerator CountSoldiers()
	{
		var soldierTextMesh = this.transform.FindChild ("SoldierKillsText").GetComponent<TextMesh> ();
		int i = 1;
		while (i < this.currentGame.SoldierCounter + 1) 
		{
			this.currentAudio.Play ();
			soldierTextMesh.text = "x " + i;
			yield return new WaitForSeconds(0.1f);
			i++;
		}
		// Zeroing happens after both counts have been shown, so the next run starts from zero
		// kills and a four-move enemy pattern.
		this.currentGame.Counter = 0;
		this.currentGame.NinjaCounter = 0;
		this.currentGame.SoldierCounter = 0;

	}
	
}
