/*
 * Gain kinds, numbered from None at 0 through Hypnosis at 3.
 */
using UnityEngine;

public enum GainType
{
	None,
	Heal,
	Defence,
	Hypnosis
}
