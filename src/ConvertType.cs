/*
 * Base, CraftingTable and Furnance take 0 to 2, with NULL_START and NULL_END on either side.
 */
using UnityEngine;

public enum ConvertType
{
    NULL_START = -1,
    Base,
    CraftingTable,
    Furnance,
    NULL_END
}
