/*
 * Fourteen tool and equipment kinds, numbered from Saw at 0.
 */
using UnityEngine;

public enum ToolType
{
	Saw,
	Pickaxe,
	Reversed,
	Hoe,
	Sword,
	Bow,
	Helmet,
	Chestplate,
	Leggings,
	Gauntlets,
    Ring,
    Shears,
    Hammer,
    Wand,
}
