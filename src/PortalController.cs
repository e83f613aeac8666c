using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// the portals of the world and the exit portal of the boss arena. A portal is a pad in the ground: a Portal block
/// (PortalBoss in the arena) ringed by lit PortalBase blocks. A tap on it opens the portal screen, or leads home from the arena.
/// </summary>
public class PortalController
{
    private World world;
    private Map map;

    // the world block positions of the world's portals (their centres), saved as tile entities
    public List<Vector3i> portals = new List<Vector3i>();

    public PortalController(World world, Map map)
    {
        this.world = world;
        this.map = map;
    }

    /// <summary>
    /// builds the exit portal in the boss arena; returns the height of its base
    /// </summary>
    public int CreateBossPortal()
    {
        // under the player's spawn, in the arena floor
        int x = MathHelper.FastFloor(world.playerSpawnPositionInBossStage.x);
        int z = MathHelper.FastFloor(world.playerSpawnPositionInBossStage.z);
        // The pad is laid at this height, and the same height is returned so the caller knows
        // where its base is.
        int y = map.GetPrecipitationHeight(x, z) - 1;
        Build(x, y, z, BlockType.PortalBoss);
        return y;
    }

    /// <summary>
    /// builds a portal of the world in the ground at world (x, y, z) and keeps it
    /// </summary>
    public void CreatePortal(int x, int y, int z)
    {
        Build(x, y, z, BlockType.Portal);
        // Only portals of the world are listed, and so saved as tile entities. The boss portal
        // never is.
        portals.Add(new Vector3i(x, y, z));
    }

    /// <summary>
    /// a tap on a portal block: the dungeons to choose from, or in the arena the way home
    /// </summary>
    public void OnHit()
    {
        if (world.isInBossStage)
        {
            // The way home leads to the world spawn, not to the portal the player came through.
            world.TransportPlayer(world.worldPlayerSpawnPosition);
        }
        else
        {
            MonoInstance<GameSceneController>.instance.uiPortal.Show();
        }
    }

    // the centre block of the given type in a ring of lit bases, with room above
    private void Build(int x, int y, int z, BlockType centre)
    {
        // Fills a 3x3 pad centred on (x, z): the centre block with metadata 0, and eight
        // PortalBase blocks with metadata 1. Above each of the nine cells, y+1 to y+3 are set to
        // air, replacing whatever stood there.
        for (int dx = -1; dx <= 1; dx++)
        {
            for (int dz = -1; dz <= 1; dz++)
            {
                bool isCentre = dx == 0 && dz == 0;
                map.SetBlockType(x + dx, y, z + dz, isCentre ? centre : BlockType.PortalBase);
                map.SetBlockMetaData(x + dx, y, z + dz, isCentre ? 0 : 1);
                for (int up = 1; up <= 3; up++)
                {
                    map.SetBlockType(x + dx, y + up, z + dz, BlockType.Air);
                }
            }
        }
    }
}
