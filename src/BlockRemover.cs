using UnityEngine;

/// <summary>
/// Digs blocks out.
/// </summary>
public class BlockRemover
{
    // seconds to dig a block of each sound material by hand (BlockSoundMaterial order); below 0 it cannot be dug
    private static readonly float[] DIG_TIME = { -1f, 3f, 2f, 0.75f, 0.75f, 0.9f, 0.5f, 0.3f, 0.2f };
    // the kind of tool that digs each sound material faster (DiggingType values are those of ToolType)
    private static readonly DiggingType[] DIGGING_TYPE =
    {
        DiggingType.None, DiggingType.Stone, DiggingType.Wood, DiggingType.Dirt, DiggingType.Dirt,
        DiggingType.Dirt, DiggingType.Stone, DiggingType.Dirt, DiggingType.Leaves
    };
    // how many times faster the right tool digs, by its material (ItemMaterial order)
    private static readonly float[] TOOL_SPEED = { 1f, 2f, 4f, 6f, 12f, 8f };

    private World world;
    private Map map;

    // the block being dug (scene coordinates), its kind, and how long it has been dug
    private Vector3i digCoords;
    private Block digBlock;
    private float digTime;
    /// <summary>
    /// Starts far in the past, so the first call always counts as a new press.
    /// </summary>
    private float lastDigTime = -1000f;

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
        // Scene coordinates become map coordinates by adding the centre axis on x and z only; y is
        // never shifted.
        Block block = map.GetBlock(blockCoords.x + world.centerAxis.x, blockCoords.y, blockCoords.z + world.centerAxis.z);
        float needed = block != null ? GetDigTime(block, world.handHolder.HoldToolProperty) : -1f;
        // An empty cell or a block that cannot be dug drops any dig in progress, so coming back to
        // it starts from zero.
        if (needed < 0f)
        {
            digBlock = null;
            return null;
        }
        // a new block, or a new press: start again
        if (blockCoords != digCoords || block != digBlock || Time.time - lastDigTime > 0.2f)
        {
            digCoords = blockCoords;
            digBlock = block;
            digTime = 0f;
        }
        else
        {
            // Calls no more than 0.2 s apart count as one held press, and the time between them is
            // added up.
            digTime += Time.time - lastDigTime;
        }
        lastDigTime = Time.time;
        if (digTime >= needed)
        {
            // Cleared so that the next call on these coordinates starts a fresh dig of whatever
            // replaces the block.
            digBlock = null;
            world.player.OnActionComplete(PlayerAction.Dig, 1f);
            DigOut(blockCoords);
        }
        return block;
    }

    // seconds to dig the block with that tool (null: the bare hand); below 0 when it cannot be dug
    private static float GetDigTime(Block block, ItemToolProperty tool)
    {
        // DIG_TIME and DIGGING_TYPE are indexed by the sound material, so every material value
        // must be below 9.
        float time = DIG_TIME[(int)block.material];
        if (time < 0f || block.type == BlockType.BedRock || block.type == BlockType.PortalBase || block.type == BlockType.Portal
            || block.type == BlockType.PortalBoss)
        {
            return -1f;
        }
        // The tool kinds are compared as ints because DiggingType values are those of ToolType.
        if (tool != null && (int)tool.toolType == (int)DIGGING_TYPE[(int)block.material])
        {
            // For example, a 3 s block dug with the right tool of material 2 takes 3 / 4 = 0.75 s.
            time /= TOOL_SPEED[(int)tool.itemMaterial];
        }
        return time;
    }

    /// <summary>
    /// takes the block at these scene coordinates out and drops it: ice melts to water, everything else leaves air,
    /// and the other half of a door or bed goes with it
    /// </summary>
    public void DigOut(Vector3i blockCoords)
    {
        int x = blockCoords.x + world.centerAxis.x;
        int z = blockCoords.z + world.centerAxis.z;
        // Read before SetBlockAt overwrites the cell, because they decide the partner half and the
        // drop.
        BlockType type = map.GetBlockType(x, blockCoords.y, z);
        int metaData = map.GetBlockMetaData(x, blockCoords.y, z);
        BlockAdder.SetBlockAt(world, map, blockCoords, type == BlockType.Ice ? BlockType.WaterStill : BlockType.Air, 0);

        // the other half of a door or bed
        Vector3i other = blockCoords;
        BlockType partner = BlockType.Air;
        switch (type)
        {
        case BlockType.WoodDoor:
        case BlockType.IronDoor:
            other = blockCoords + Vector3i.Up;
            partner = type == BlockType.WoodDoor ? BlockType.WoodDoorTop : BlockType.IronDoorTop;
            break;
        case BlockType.WoodDoorTop:
        case BlockType.IronDoorTop:
            other = blockCoords + Vector3i.Down;
            partner = type == BlockType.WoodDoorTop ? BlockType.WoodDoor : BlockType.IronDoor;
            break;
        case BlockType.BedFeet:
        case BlockType.Furinature6:
        case BlockType.Furinature8:
            other = blockCoords + BedHeadOffset(metaData);
            // Relies on enum order: the head of Furinature6 is Furinature7, and the head of
            // Furinature8 is Furinature9.
            partner = type == BlockType.BedFeet ? BlockType.BedHead : type + 1;
            break;
        case BlockType.BedHead:
        case BlockType.Furinature7:
        case BlockType.Furinature9:
            Vector3i offset = BedHeadOffset(metaData);
            // The feet lie opposite the head offset, so the head finds them by mirroring it on x
            // and z.
            other = blockCoords + new Vector3i(-offset.x, 0, -offset.z);
            partner = type == BlockType.BedHead ? BlockType.BedFeet : type - 1;
            break;
        }
        // The other cell is cleared only when it really holds the matching half, so a lone half
        // never removes an unrelated block.
        if (partner != BlockType.Air && map.GetBlockType(other.x + world.centerAxis.x, other.y, other.z + world.centerAxis.z) == partner)
        {
            BlockAdder.SetBlockAt(world, map, other, BlockType.Air, 0);
        }
        DropBlock(blockCoords, type);
    }

    // bed metadata 1..4: the head lies at -z, +z, -x, +x of the feet
    private static Vector3i BedHeadOffset(int metaData)
    {
        switch (metaData)
        {
        case 1:
            return Vector3i.Back;
        case 2:
            return Vector3i.Forward;
        case 3:
            return Vector3i.Left;
        case 4:
            return Vector3i.Right;
        // Any other metadata points at the dug cell itself, which is already air or water, so no
        // partner is removed.
        default:
            return Vector3i.Zero;
        }
    }

    // what a dug block drops, at the middle of its cell: grass land and farmland drop dirt, a door's top its door,
    // ice nothing, the rest themselves
    private static void DropBlock(Vector3i blockCoords, BlockType type)
    {
        BlockType drop = type;
        switch (type)
        {
        case BlockType.GrassLand:
        case BlockType.FarmLand:
            drop = BlockType.Dirt;
            break;
        case BlockType.WoodDoorTop:
            drop = BlockType.WoodDoor;
            break;
        case BlockType.IronDoorTop:
            drop = BlockType.IronDoor;
            break;
        case BlockType.Ice:
            return;
        }
        // The drop appears at the cell centre, for example cell (2, 5, 7) drops at (2.5, 5.5,
        // 7.5).
        Vector3 position = (Vector3)blockCoords + new Vector3(0.5f, 0.5f, 0.5f);
        MonoInstance<FallObjectController>.instance.CreateFallObject(position, (int)drop, 1, -1, false);
    }
}
