/*
 * Three gender values, with UNKNOW at 0 as the default.
 */
using UnityEngine;

public enum Gender
{
	UNKNOW,
	MALE,
	FEMALE
}
