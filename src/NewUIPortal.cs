using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// the portal screen, where the player picks a dungeon
/// </summary>
public class NewUIPortal : NewUIBase
{
    public List<DungeonPortalInfo> dungeonPortals = new List<DungeonPortalInfo>();

    /// <summary>
    /// lists the dungeons of the game's data
    /// </summary>
    public void Initialize(PortalController portalController)
    {
        dungeonPortals.Clear();
        foreach (DungeonInfo dungeon in DataReader.dungeons)
        {
            dungeonPortals.Add(new DungeonPortalInfo { dungeonInfo = dungeon });
        }
    }

    /// <summary>
    /// the button of the chosen dungeon
    /// </summary>
    public void Enter(int index)
    {
        Hide();
        MonoInstance<World>.instance.EnterBossStage(dungeonPortals[index], index);
    }
}
