using UnityEngine;

/// <summary>
/// Places the held block against the face that the ray hit.
/// </summary>
public class BlockAdder
{
    private World world;
    private Map map;
    private BlockType currentBlockType;

    public BlockAdder(World world, Map map)
    {
        this.world = world;
        this.map = map;
    }

    /// <summary>
    /// true if a block was placed
    /// </summary>
    public bool AddBlockAt(Vector3 rayHitPos)
    {
        throw new System.NotImplementedException("placing blocks");
    }

    public void ChangeCurrentBlockType(BlockType blockType)
    {
        currentBlockType = blockType;
    }
}
