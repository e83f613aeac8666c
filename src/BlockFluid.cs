using UnityEngine;

/// <summary>
/// water and lava: the still sources, the flows and the sea water. A flow's metadata is its level 1..5
/// (5 full, 1 a thin film, MeshGenerator.waterHeigthList); a still source counts as level 5.
/// </summary>
public class BlockFluid : Block
{
    public const int MAX_LEVEL = 5;

    public BlockFluid(BlockType type, BlockSoundMaterial material) : base(type, material)
    {
    }

    public bool IsLava()
    {
        return type == BlockType.LavaFlow || type == BlockType.LavaStill;
    }

    /// <summary>
    /// the flow of this fluid's kind
    /// </summary>
    public BlockType FlowType()
    {
        return IsLava() ? BlockType.LavaFlow : BlockType.WaterFlow;
    }

    /// <summary>
    /// the level of this fluid's kind at (x, y, z), world coordinates: a flow its metadata, a still source 5, air 0,
    /// and -1 for anything else (the fluid cannot go there)
    /// </summary>
    public int GetLevel(Map map, int x, int y, int z)
    {
        if (!map.IsBlockExist(x, y, z))
        {
            return -1;
        }
        BlockType other = map.GetBlockType(x, y, z);
        if (other == BlockType.Air)
        {
            return 0;
        }
        if (other == FlowType())
        {
            return map.GetBlockMetaData(x, y, z);
        }
        return other == (IsLava() ? BlockType.LavaStill : BlockType.WaterStill) ? MAX_LEVEL : -1;
    }

    /// <summary>
    /// the horizontal flow at (x, y, z), world coordinates; MeshGenerator puts it in the UVs of the fluid surface, Entity subtracts it from its velocity.
    /// It points up the slope of the levels (toward higher fluid), so a body moved by velocity minus it drifts downstream.
    /// </summary>
    public Vector3 GetFlowDirection(Map map, int x, int y, int z)
    {
        int level = GetLevel(map, x, y, z);
        Vector3 flow = Vector3.zero;
        for (int i = 0; i < 4; i++)
        {
            Vector3i d = Vector3i.Directions[i];
            int other = GetLevel(map, x + d.x, y, z + d.z);
            if (other >= 0)
            {
                flow += new Vector3(d.x, 0f, d.z) * (other - level);
            }
        }
        return flow.sqrMagnitude > 0f ? flow.normalized : flow;
    }

    /// <summary>
    /// a tap on water with the empty bucket fills it; any other tap goes on (a water lily is placed on it)
    /// </summary>
    public override bool OnHit(AABB hitAABB)
    {
        HandHolder handHolder = MonoInstance<World>.instance.handHolder;
        if (!IsWater() || handHolder.currentHoldItemId != Item.emptyBucket.id)
        {
            return false;
        }
        handHolder.ChangeCurrentHoldItem(Item.waterBucket.id);
        return true;
    }

    public override void GenBlockMesh(MeshGenerator mg, Map map, int blockX, int blockY, int blockZ, Chunk chunk, int x, int y, int z, byte blockLight)
    {
        switch (type)
        {
        case BlockType.WaterFlow:
            mg.AddWaterFlow(chunk, blockX, blockY, blockZ, x, y, z, blockLight);
            break;
        case BlockType.WaterStill:
            mg.AddWaterStill(chunk, blockX, blockY, blockZ, x, y, z, blockLight);
            break;
        case BlockType.LavaFlow:
            mg.AddLavaFlow(chunk, blockX, blockY, blockZ, x, y, z, blockLight);
            break;
        case BlockType.LavaStill:
            mg.AddLavaStill(chunk, blockX, blockY, blockZ, x, y, z, blockLight);
            break;
        default:
            // sea water: only its surface
            mg.AddLiquid(chunk, type, x, y, z, blockLight);
            break;
        }
    }
}
