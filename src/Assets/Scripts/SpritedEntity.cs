/*
 * Sprite and sound holder shared by the player and enemies. Start shows Idle and gets the
 * AudioSource, SetSprite swaps poses, and Death plays its sprite list as a frame animation.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class SpritedEntity : MonoBehaviour
{
	private SpriteRenderer currentRenderer = null;
	public Sprite Portrait = null;
	public Sprite Idle = null;
	public Sprite Swipe = null;
	public List<Sprite> Death = null;
	public AudioSource audioPlayer = null;
	public AudioClip UnsheathClip = null;
	public AudioClip IntroClip = null;
	
	public SpritedEntity(){
	}
	
	private void Start()
	{
		this.currentRenderer = GetComponent<SpriteRenderer>();
        this.currentRenderer.sprite = Idle;
		this.audioPlayer = GetComponent<AudioSource>();
	}
	
	public void SetSprite(ActionTypes actionType)
	{
		switch(actionType)
		{
		case ActionTypes.Idle:
				// Going to Idle from Swipe plays the unsheath clip. Going to Idle from any other
				// pose is silent.
				if (this.currentRenderer.sprite == this.Swipe) 
				{
					this.audioPlayer.clip = this.UnsheathClip;
					this.audioPlayer.Play ();
				}
				this.currentRenderer.sprite = Idle;
			break;
		case ActionTypes.Swipe:
				this.currentRenderer.sprite = Swipe;
			break;
		case ActionTypes.Death:
			StartCoroutine(AnimateSpriteList(Death));
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Shows each sprite for 0.05 s and stays on the last one. An empty list changes nothing.
	/// </summary>
	public IEnumerator AnimateSpriteList(List<Sprite> spriteList)
	{
		foreach (Sprite sprite in spriteList) 
		{			
			this.currentRenderer.sprite = sprite;
			yield return new WaitForSeconds(0.05f);		
		}
	}
}
