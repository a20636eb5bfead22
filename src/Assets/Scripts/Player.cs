/*
 * Player sprite entity that adds nothing to SpritedEntity.
 */
using UnityEngine;

namespace Assets.Scripts 
{
	class Player : SpritedEntity
	{	
	}
}
