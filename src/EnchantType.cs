/*
 * Enchantment kinds, numbered from None at 0 through Arcana at 3.
 */
using UnityEngine;

public enum EnchantType
{
	None,
	Fire,
    Ice,
    Arcana,
}
