/*
 * Two portal kinds: Main is 0 and Dungeon is 1.
 */
using UnityEngine;

public enum PortalType
{
	Main = 0,
	Dungeon
}
