/*
 * Moves a note left each frame, faster as the game's Counter grows, and judges arrow-key presses
 * against it. A note reacts to keys only when no other object tagged "SwordNote" lies further
 * left, so notes are judged one at a time from the left. A wrong arrow reports failure to Game,
 * the correct arrow inside the hit window around AttackLine reports success, and passing x = -8
 * also reports failure. Defending notes that show the blank sprite reveal their direction as they
 * near the line.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public enum ActionTypes {
	Idle, Swipe, Death
}

public enum SwordMoveEnum {
	Up = 1, Right = 2, Down = 3, Left = 4
}

public enum SwordNoteTypeEnum {
	Attacking, Defending
}

public class SwordNote: MonoBehaviour {
	public SwordMoveEnum CorrectSwordMove;
	public SwordNoteTypeEnum SwordNoteType;
	private SpriteRenderer currentRenderer;
	public List<Sprite> DestroySpriteLeft;
	public List<Sprite> DestroySpriteUp;
	public List<Sprite> DestroySpriteRight;
	public List<Sprite> DestroySpriteDown;
	public float MovementSpeed = 10f;
	public float HitboxOffset = 1f;
	/// <summary>
	/// Set once the note is judged; Update then returns at once, so the note stops moving and
	/// cannot be judged again while its destroy animation plays.
	/// </summary>
	public bool Destroyed = false;
	private Game currentGame;

	void Start() {
		currentGame = GameObject.Find ("Game").GetComponent<Game>();
		currentRenderer = GetComponent<SpriteRenderer>();
	}

	/// <summary>
	/// Shows each sprite for 0.05 s and then destroys the object; four sprites take about 0.2 s,
	/// and an empty list destroys it without waiting.
	/// </summary>
	public IEnumerator AnimateSpriteList(List<Sprite> spriteList) {
		foreach (Sprite currentSprite in spriteList) {
			currentRenderer.sprite = currentSprite;
			yield return new WaitForSeconds (0.05f);
		}
		Destroy (this.gameObject);
	}

	public KeyCode TranslateSwordMoveToInput(SwordMoveEnum swordMove) {
		switch (swordMove) {
			case SwordMoveEnum.Up:
				return KeyCode.UpArrow;
			case SwordMoveEnum.Right:
				return KeyCode.RightArrow;
			case SwordMoveEnum.Down:
				return KeyCode.DownArrow;
			case SwordMoveEnum.Left:
				return KeyCode.LeftArrow;
			default:
				return default(KeyCode);
		}
	}

	/// <summary>
	/// Returns the three directions other than the correct one, e.g. Right gives Up, Down, Left;
	/// these are the keys that count as a miss.
	/// </summary>
	public List<SwordMoveEnum> GetWrongSwordMoves() {
		List<SwordMoveEnum> swordMoveList = new List<SwordMoveEnum> ();
		swordMoveList.Add (SwordMoveEnum.Up);
		swordMoveList.Add (SwordMoveEnum.Right);
		swordMoveList.Add (SwordMoveEnum.Down);
		swordMoveList.Add (SwordMoveEnum.Left);
		swordMoveList.Remove (this.CorrectSwordMove);
		return swordMoveList;
	}

	/// <summary>
	/// Looks up the renderer and Game again because this can be called before Start has run. Every
	/// note type gets a sprite from the Defend set.
	/// </summary>
	public void SetSwordMoveTexture(SwordMoveEnum currentSwordMove) {
		currentRenderer = this.GetComponentInChildren<SpriteRenderer>();
		currentGame = GameObject.Find ("Game").GetComponent<Game>();
		switch (currentSwordMove) {
			case SwordMoveEnum.Up:
				currentRenderer.sprite = currentGame.DefendUp;
				break;
			case SwordMoveEnum.Right:
				currentRenderer.sprite = currentGame.DefendRight;
				break;
			case SwordMoveEnum.Down:
				currentRenderer.sprite = currentGame.DefendDown;
				break;
			case SwordMoveEnum.Left:
				currentRenderer.sprite = currentGame.DefendLeft;
				break;
			default:
				break;
		}
	}

	public void DestroySwordMove(SwordMoveEnum currentSwordMove) {
		switch (currentSwordMove) {
			case SwordMoveEnum.Up:
				StartCoroutine(AnimateSpriteList(DestroySpriteUp));
				break;
			case SwordMoveEnum.Right:
				StartCoroutine(AnimateSpriteList(DestroySpriteRight));
				break;
			case SwordMoveEnum.Down:
				StartCoroutine(AnimateSpriteList(DestroySpriteDown));
				break;
			case SwordMoveEnum.Left:
				StartCoroutine(AnimateSpriteList(DestroySpriteLeft));
				break;
			default:
				break;
		}
	}

	void Update () {
    	if (!Destroyed) {
			// Negative speed moves the note left; with MovementSpeed 10 and Counter 2 it travels
			// 12 units per second.
			float currentMovementSpeed = ((this.MovementSpeed * -1) + (currentGame.Counter * -1));
			float moveDirection = Time.deltaTime * (currentMovementSpeed);
			this.transform.Translate(moveDirection, 0, 0);
		} else {
			return;
		}
		GameObject[] swordNotes = GameObject.FindGameObjectsWithTag("SwordNote");
		if (this.SwordNoteType == SwordNoteTypeEnum.Defending && currentRenderer.sprite == currentGame.DefendBlank) {
			// A blank defending note reveals itself within 6 + Counter units right of the line;
			// with the line at x = 0 and Counter 2, that happens once x < 8.
			float lineBuffer = currentGame.AttackLine.transform.position.x + (6f + (currentGame.Counter * 1));
			if (this.transform.position.x < lineBuffer) {
				this.SetSwordMoveTexture(this.CorrectSwordMove);
			}
		}
		// Any tagged note further left means this one is not yet first in line, so input is
		// skipped this frame.
		foreach (GameObject currentSword in swordNotes) {
			if ((currentSword != this.gameObject) && (currentSword.transform.position.x < this.transform.position.x)) {
				return;
			}
		}
		// Wrong keys are checked before the correct one, so pressing both in the same frame counts
		// as a failure.
		List<SwordMoveEnum> wrongMoveList = GetWrongSwordMoves ();
		foreach (SwordMoveEnum currentSwordMove in wrongMoveList) {
			if (Input.GetKeyDown(this.TranslateSwordMoveToInput(currentSwordMove))) {
				Destroyed = true;
				this.DestroySwordMove(this.CorrectSwordMove);
				Debug.Log("INCORRECT sword move button pressed!");
				if (this.SwordNoteType == SwordNoteTypeEnum.Attacking) {
					currentGame.AttackSwordMoveFailure();
				}
				if (this.SwordNoteType == SwordNoteTypeEnum.Defending) {
					currentGame.DefendSwordMoveFailure();
				}
				return;
			}
		}
		if (Input.GetKeyDown(this.TranslateSwordMoveToInput(this.CorrectSwordMove))) {
			// The window is strict on both sides: with the line at 0 and HitboxOffset 1, only x
			// between -1 and 1 succeeds. A correct press outside it does nothing.
			float lineBufferPositive = currentGame.AttackLine.transform.position.x + this.HitboxOffset;
			float lineBufferNegative = currentGame.AttackLine.transform.position.x - this.HitboxOffset;
			if (this.transform.position.x < lineBufferPositive) {
				if (this.transform.position.x > lineBufferNegative) {
					Destroyed = true;
					this.DestroySwordMove(this.CorrectSwordMove);
					Debug.Log("CORRECT sword move button pressed!");
					if (this.SwordNoteType == SwordNoteTypeEnum.Attacking) {
						currentGame.AttackSwordMoveSuccesful();
					}
					if (this.SwordNoteType == SwordNoteTypeEnum.Defending) {
						currentGame.DefendSwordMoveSuccesful();
					}
					return;
				}
			}
		}
		// Missed notes are destroyed without the animation and still count as a failure.
		if (this.transform.position.x < -8) {
			Debug.Log("Out of bounds!");
			Destroy(this.gameObject);
			if (this.SwordNoteType == SwordNoteTypeEnum.Attacking) {
				currentGame.AttackSwordMoveFailure();
			}
			if (this.SwordNoteType == SwordNoteTypeEnum.Defending) {
				currentGame.DefendSwordMoveFailure();
			}
		}
	}
}
