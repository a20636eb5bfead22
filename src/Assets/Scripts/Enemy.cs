/*
 * Enemy sprite entity whose attack pattern is a new random list on every read: four moves plus one
 * per Game.Counter kill.
 */
using UnityEngine;
using System.Collections.Generic;

public class Enemy : SpritedEntity{
	
	public List<SwordMoveEnum> AttackPattern
	{
		get 
		{
			List<SwordMoveEnum> swordMoveList = new List<SwordMoveEnum>();
			Game game = GameObject.Find("Game").GetComponent<Game>();
			for (int i = 0; i < 4 + game.Counter ; i++) 
			{
				swordMoveList.Add((SwordMoveEnum)(Random.Range(1,5)));				
			}
			return swordMoveList;
		}
	}
}
