using System.Collections.Generic;

/// <summary>
/// one dungeon: the items its entry costs, its boss and the boss's drops, stat ratios and coin reward
/// </summary>
public class DungeonInfo
{
    public List<DungeonItem> consumableItems;
    /// <summary>
    /// The value of an AnimalType.
    /// </summary>
    public int monsterID;
    public List<DungeonItem> dropoutItems;
    public float healthRatio;
    public float damageRatio;
    public float defenseRatio;
    public int coinRewards;
}
