using UnityEngine;

/// <summary>
/// The item atlas: itemUVIndex[id] is the item's icon in the atlas (set in the scene),
/// or a negative value for an item that is held as a block.
/// </summary>
public class ItemMaterialHolder : MonoInstance<ItemMaterialHolder>
{
    /// <summary>
    /// Indexed by item id, so it must cover every id passed to GenPlaneMesh.
    /// </summary>
    public int[] itemUVIndex;
}
