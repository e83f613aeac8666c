using UnityEngine;

/// <summary>
/// The item atlas: obleTro_ItemUV_Index[id] is the item's icon in the atlas (set in the scene),
/// or a negative value for an item that is held as a block.
/// </summary>
public class cytarenClass_ItemMaterialHolder : MonoInstance<cytarenClass_ItemMaterialHolder>
{
    public int[] obleTro_ItemUV_Index;
}
