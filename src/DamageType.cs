/*
 * Damage kinds, each a distinct power of two, so they can be combined bitwise.
 */
using UnityEngine;

public enum DamageType
{
	Entity = 1,
	Fall = 2,
	Hunger = 4,
	Drown = 8,
	Cactus = 16,
	Burning = 32,
	Frozen = 64,
}
