using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Places the held block against the face that the ray hit.
/// </summary>
public class BlockAdder
{
    // the side metadata of a horizontal direction, in the order +z, -z, +x, -x
    private static readonly int[] DOOR_SIDES = { 1, 2, 3, 4 };     // door panel, fence gate, the front of furnace and chest
    private static readonly int[] WALL_SIDES = { 2, 1, 3, 4 };     // the wall a torch, ladder or photo hangs on
    private static readonly int[] BED_SIDES = { 2, 1, 4, 3 };      // the bed's head from its feet, the upper half of stairs
    private static readonly int[] VINE_SIDES = { 1, 4, 8, 2 };     // the bit of the wall a vine is drawn on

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
        // rayHitPos lies just inside the block hit; the face the ray came through is the nearest one
        Vector3i hit = (Vector3i)rayHitPos;
        Vector3 p = rayHitPos - (Vector3)hit;
        float[] distances = { 1f - p.z, p.z, 1f - p.x, p.x, 1f - p.y, p.y };
        int face = 0;
        for (int i = 1; i < 6; i++)
        {
            if (distances[i] < distances[face])
            {
                face = i;
            }
        }
        Vector3i normal = Vector3i.Directions[face];
        Vector3i cell = hit + normal;

        Vector3 look = Camera.main.transform.forward;
        Vector3i ahead = Mathf.Abs(look.z) >= Mathf.Abs(look.x) ? new Vector3i(0, 0, look.z > 0 ? 1 : -1) : new Vector3i(look.x > 0 ? 1 : -1, 0, 0);
        Vector3 wall = normal.y == 0 ? -(Vector3)normal : (Vector3)ahead;
        // a bucket filled from water is poured as water, whatever the slot held when it was chosen
        BlockType type = world.handHolder.currentHoldItemId == Item.waterBucket.id ? (BlockType)Item.waterBucket.id : currentBlockType;
        int metaData = 0;
        Vector3i secondCell = cell;
        BlockType secondType = BlockType.Air;
        switch (type)
        {
        case BlockType.WoodDoor:
        case BlockType.WoodDoorTop:
        case BlockType.IronDoor:
        case BlockType.IronDoorTop:
            // the lower half here, the upper half above; the panel on the far side
            type = type == BlockType.WoodDoor || type == BlockType.WoodDoorTop ? BlockType.WoodDoor : BlockType.IronDoor;
            secondType = type == BlockType.WoodDoor ? BlockType.WoodDoorTop : BlockType.IronDoorTop;
            secondCell = cell + Vector3i.Up;
            metaData = Side(look, DOOR_SIDES);
            break;
        case BlockType.FenceGate:
            metaData = Side(look, DOOR_SIDES);
            break;
        case BlockType.CraftingTable:
        case BlockType.Furnance:
        case BlockType.Oven:
        case BlockType.Chest:
            // the front faces the player
            metaData = Side(-look, DOOR_SIDES);
            break;
        case BlockType.Torch:
            // on the wall hit, standing when set on a top or bottom face
            metaData = normal.y == 0 ? Side(wall, WALL_SIDES) : 0;
            break;
        case BlockType.Ladder:
        case BlockType.Photo:
            metaData = Side(wall, WALL_SIDES);
            break;
        case BlockType.Vine:
            metaData = Side(wall, VINE_SIDES);
            break;
        case BlockType.WaterLily:
        case BlockType.WaterLilyPad:
            // only on water
            if (!Block.blocks[(int)map.GetBlockType(cell.x + world.centerAxis.x, cell.y - 1, cell.z + world.centerAxis.z)].IsWater())
            {
                return false;
            }
            break;
        case BlockType.Stairs:
            metaData = Side(look, BED_SIDES);
            break;
        case BlockType.BedFeet:
        case BlockType.BedHead:
        case BlockType.Furinature6:
        case BlockType.Furinature7:
        case BlockType.Furinature8:
        case BlockType.Furinature9:
            // the feet here, the head one cell further in the look direction
            type = type == BlockType.BedFeet || type == BlockType.BedHead ? BlockType.BedFeet : (type <= BlockType.Furinature7 ? BlockType.Furinature6 : BlockType.Furinature8);
            secondType = type == BlockType.BedFeet ? BlockType.BedHead : type + 1;
            secondCell = cell + ahead;
            metaData = Side(look, BED_SIDES);
            break;
        }

        if (!IsFree(cell) || (secondType != BlockType.Air && !IsFree(secondCell)))
        {
            return false;
        }
        SetBlockAt(world, map, cell, type, metaData);
        if (secondType != BlockType.Air)
        {
            SetBlockAt(world, map, secondCell, secondType, metaData);
        }
        return true;
    }

    public void ChangeCurrentBlockType(BlockType blockType)
    {
        currentBlockType = blockType;
    }

    /// <summary>
    /// sets the block and its metadata at a cell in scene coordinates, relights its chunk and has the chunks around it re-meshed
    /// </summary>
    public static void SetBlockAt(World world, Map map, Vector3i cell, BlockType type, int metaData)
    {
        int x = cell.x + world.centerAxis.x;
        int z = cell.z + world.centerAxis.z;
        Chunk chunk = map.GetChunk(x >> 4, z >> 4);
        if (chunk == null || cell.y < 0 || cell.y >= map.maxHeight)
        {
            return;
        }
        chunk.SetBlockType(x & 0xf, cell.y, z & 0xf, type);
        chunk.SetBlockMetaData(x & 0xf, cell.y, z & 0xf, metaData);
        List<Chunk> around = new List<Chunk>();
        for (int dx = -1; dx <= 1; dx++)
        {
            for (int dz = -1; dz <= 1; dz++)
            {
                Chunk next = map.GetChunk((x >> 4) + dx, (z >> 4) + dz);
                if (next != null)
                {
                    next.markedUpdate = true;
                    around.Add(next);
                }
            }
        }
        world.lightProcessor.LightChunks(new List<Chunk> { chunk });
        world.lightProcessor.SpreadExtBoundarySkyLight(around);
    }

    // a cell in scene coordinates that holds no block (air or fluid) and no entity, the player included
    private bool IsFree(Vector3i cell)
    {
        Block block = map.GetBlock(cell.x + world.centerAxis.x, cell.y, cell.z + world.centerAxis.z);
        if (block == null || (block.type != BlockType.Air && !(block is BlockFluid)))
        {
            return false;
        }
        AABB box = AABB.NewAABB(cell.x, cell.y, cell.z, cell.x + 1, cell.y + 1, cell.z + 1);
        return PhysicsHelper.GetCollidingEntities(null, box).Count == 0;
    }

    // the metadata of the horizontal direction nearest to d
    private static int Side(Vector3 d, int[] sides)
    {
        if (Mathf.Abs(d.z) >= Mathf.Abs(d.x))
        {
            return d.z > 0 ? sides[0] : sides[1];
        }
        return d.x > 0 ? sides[2] : sides[3];
    }
}
