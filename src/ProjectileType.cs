using UnityEngine;

/// <summary>
/// Types of projectiles that can be created
/// </summary>
public enum ProjectileType
{
	None = -1,
	Arrow,
	Fireball,
	IceLance,
	Arcana,
	Poison,
	Vampire,
	DragonFireBall,
	HagMagic,
	WandMagic,
	/// <summary>
	/// Count equals the number of real types: Arrow is 0 through WandMagic at 8, so Count is 9.
	/// </summary>
	Count
}
