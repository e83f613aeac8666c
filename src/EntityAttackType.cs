/*
 * Attack kinds, numbered from None at 0 through Rage at 3.
 */
using UnityEngine;

public enum EntityAttackType
{
	None,
	Normal,
	Projectile,
	Rage
}
