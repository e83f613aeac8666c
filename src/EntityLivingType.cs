/*
 * Two entity kinds: Animal is 0 and Monster is 1.
 */
using UnityEngine;

public enum EntityLivingType
{
	Animal = 0,
	Monster
}
