using UnityEngine;
using BehaviorTree;

/// <summary>
/// AI behaviour: by day, under open sky, goes to the nearest shade (a spot with a block overhead)
/// </summary>
public class AnimalBehavior_EscapeForSunLight : AnimalBehavior_Base
{
    private const int SEARCH_RADIUS = 8;
    private const float SEARCH_TIME = 5.0f;   // looks again after this long

    private Vector3 destination;   // the shade, or a random spot to look again from
    private float timeLeft;

    public AnimalBehavior_EscapeForSunLight(BevNode parent)
        : base(parent)
    {
    }

    protected override bool DoEvaluate(object input)
    {
        Entity owner = (Entity)input;
        World world = MonoInstance<World>.instance;
        if (MonoInstance<DayNightCycleController>.instance.IsAtNight())
        {
            return false;
        }
        // Map lookups add centerAxis to the entity position; destinations stay in entity
        // coordinates without it.
        int x = MathHelper.FastFloor(owner.pos.x) + world.centerAxis.x;
        // The small lift keeps feet resting at 63.9999 in block 64 instead of the block below.
        int y = MathHelper.FastFloor(owner.pos.y + 0.01f);
        int z = MathHelper.FastFloor(owner.pos.z) + world.centerAxis.z;
        return world.map.IsBlockExist(x, y, z) && !IsShade(world.map, x, y, z);
    }

    // a block overhead
    private static bool IsShade(Map map, int x, int y, int z)
    {
        // For a foot block y of 64, a height of 66 or more counts as shade.
        return map.GetPrecipitationHeight(x, z) > y + 1;
    }

    // room to stand in the shade: ground below, two free blocks
    private static bool IsShadeToStand(Map map, int x, int y, int z)
    {
        BlockType ground = map.GetBlockType(x, y - 1, z);
        // Block.blocks is indexed by the BlockType value.
        return ground != BlockType.Air && !Block.blocks[(int)ground].IsWater()
            && map.GetBlockType(x, y, z) == BlockType.Air && map.GetBlockType(x, y + 1, z) == BlockType.Air
            && IsShade(map, x, y, z);
    }

    protected override void DoEnter(object input)
    {
        // the nearest shade within the search radius, a block up or down
        Entity owner = (Entity)input;
        World world = MonoInstance<World>.instance;
        int ox = MathHelper.FastFloor(owner.pos.x);
        int oy = MathHelper.FastFloor(owner.pos.y + 0.01f);
        int oz = MathHelper.FastFloor(owner.pos.z);
        float best = float.MaxValue;
        for (int dx = -SEARCH_RADIUS; dx <= SEARCH_RADIUS; dx++)
        {
            for (int dz = -SEARCH_RADIUS; dz <= SEARCH_RADIUS; dz++)
            {
                for (int dy = -1; dy <= 1; dy++)
                {
                    // Distance ignores dy. The strict comparison keeps the first spot found among
                    // equal distances, and the cheap distance test skips the map lookups for
                    // farther spots.
                    if (dx * dx + dz * dz < best && IsShadeToStand(world.map, ox + dx + world.centerAxis.x, oy + dy, oz + dz + world.centerAxis.z))
                    {
                        best = dx * dx + dz * dz;
                        // The centre of the block, in entity coordinates.
                        destination = new Vector3(ox + dx + 0.5f, oy + dy, oz + dz + 0.5f);
                    }
                }
            }
        }
        // best stays at MaxValue only when no spot in the 17x17 area qualified.
        if (best == float.MaxValue)
        {
            // no shade near: a random spot, to look again from there
            destination = owner.pos + RandomDirection() * SEARCH_RADIUS;
        }
        timeLeft = SEARCH_TIME;
    }

    protected override BevRunningStatus DoExecute(object input, object output)
    {
        EntityLiving owner = (EntityLiving)input;
        Walk(owner, destination - owner.pos, 1.0f);
        timeLeft -= Time.deltaTime;
        // Finishes after SEARCH_TIME whether or not the shade was reached, so DoEvaluate decides
        // again.
        return timeLeft > 0.0f ? BevRunningStatus.k_BRS_Executing : BevRunningStatus.k_BRS_Finish;
    }
}
