using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// the portal screen, where the player picks a dungeon
/// </summary>
public class NewUIPortal : NewUIBase
{
    public List<DungeonPortalInfo> dungeonPortals = new List<DungeonPortalInfo>();

    // the entry button of each dungeon listed
    public UIButton[] btEntries;

    private void Awake()
    {
        for (int i = 0; i < btEntries.Length; i++)
        {
            int index = i;
            btEntries[i].onClick.Add(new EventDelegate(() => Enter(index)));
        }
    }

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
        for (int i = 0; i < btEntries.Length; i++)
        {
            btEntries[i].gameObject.SetActive(i < dungeonPortals.Count);
        }
    }

    /// <summary>
    /// the button of the chosen dungeon: its consumable items are the price, and without them it does not enter
    /// </summary>
    public void Enter(int index)
    {
        foreach (DungeonItem item in dungeonPortals[index].dungeonInfo.consumableItems)
        {
            if (!MonoInstance<World>.instance.itemPackage.IsItemEnough(item.id, item.count))
            {
                return;
            }
        }
        Hide();
        MonoInstance<World>.instance.EnterBossStage(dungeonPortals[index], index);
    }
}
