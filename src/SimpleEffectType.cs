/*
 * Effects are numbered from 0 after None at -1, so Count, at 9, equals the number of effects.
 */
using UnityEngine;

public enum SimpleEffectType
{
	None = -1,
	Love,
    Annoying,
    Fire,
	FireExploration,
    IceExploration,
    ArcanaExploration,
    Smoke,
	Medium_Fire,
	Big_Fire,
	Count
}
