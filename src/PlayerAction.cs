using UnityEngine;

//! Contains all the different Player Actions
public enum PlayerAction
{
	Move = 0,
	/// <summary>
	/// Members after Move count up from 0; inserting one shifts every later value.
	/// </summary>
	Swing,
	Jump,
	Dig,
	Attack,
	MagicAttack,
	Hurt,
	Recovery
}
