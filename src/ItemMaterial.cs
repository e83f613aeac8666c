/*
 * Materials numbered from None at 0, with the armor variants after the plain materials.
 */
using UnityEngine;

public enum ItemMaterial
{
    None = 0,
    Wood,
    Stone,
    DarkIron,
    Golden,
    Amethyst,

    Leather_Armor,
    DarkIron_Armor,
    Golden_Armor,
    Amethyst_Armor
}
