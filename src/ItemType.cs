using UnityEngine;

public enum ItemType
{
    NULL_START = -1,
    
    ToolWeapons,
    Blocks,
    Food,
    Armor,
    Mis,
    
    NULL_END
}
