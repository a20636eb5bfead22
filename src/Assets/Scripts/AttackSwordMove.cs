/*
 * Shows one memorize-phase arrow: given a sword move, it finds the scene's Game component and puts
 * that move's Defend sprite on the first child SpriteRenderer.
 */
using UnityEngine;

public class AttackSwordMove : MonoBehaviour {

	private SpriteRenderer currentRenderer = null;
	private Game currentGame = null;
	public string test = "narf";

	// Use this for initialization
	void Start () 
	{		
	}
	
	/// <summary>
	/// Lookups happen here, not in Start, because Game calls this right after Instantiate, before
	/// Start runs. An unmatched enum value leaves the sprite unchanged.
	/// </summary>
	public void SetSwordMoveTexture(SwordMoveEnum currentSwordMove)
	{
		this.currentRenderer = GetComponentInChildren<SpriteRenderer>();
		this.currentGame =  GameObject.Find ("Game").GetComponent<Game>();
		switch (currentSwordMove) 
		{
			case SwordMoveEnum.Up:
				this.currentRenderer.sprite = this.currentGame.DefendUp;
			break;
			case SwordMoveEnum.Right:
				this.currentRenderer.sprite = this.currentGame.DefendRight;
			break;
			case SwordMoveEnum.Down:
				this.currentRenderer.sprite = this.currentGame.DefendDown;
			break;
			case SwordMoveEnum.Left:
				this.currentRenderer.sprite = this.currentGame.DefendLeft;
			break;
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
}
