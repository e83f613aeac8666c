/// <summary>
/// Digs blocks out.
/// </summary>
public class BlockRemover
{
    private World world;
    private Map map;

    public BlockRemover(World world, Map map)
    {
        this.world = world;
        this.map = map;
    }

    /// <summary>
    /// Advances the digging of the block at these coordinates; returns that block, or null.
    /// </summary>
    public Block Digging(Vector3i blockCoords)
    {
        throw new System.NotImplementedException("digging");
    }
}
