/*
 * Buff kinds, numbered from None at 0 through Sleep at 3.
 */
using UnityEngine;

public enum BuffType
{
	None = 0,
	Burning,
	Frozen,
	Sleep
}
