using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// spawns animals, monsters and bosses, and pools them
/// </summary>
public class AnimalCreator : MonoInstance<AnimalCreator>
{
    /// <summary>
    /// the living entities in use, one list per kind; empty until spawning fills it
    /// </summary>
    public List<EntityLiving>[] usingEntityTable = new List<EntityLiving>[0];

    public EntityBoss SpawnBoss(int monsterID, Vector3 position, List<DungeonItem> dropoutItems, float healthRadio, float damageRadio, float defenseRadio)
    {
        throw new System.NotImplementedException("spawning bosses (AnimalCreator.SpawnBoss)");
    }

    public void RecycleAllUnused()
    {
        throw new System.NotImplementedException("pooling living entities (AnimalCreator.RecycleAllUnused)");
    }

    /// <summary>
    /// the spawn caps: how many animals (by day) and monsters (at night) may live at once
    /// </summary>
    public int maxAnimalCount = 6;
    public int maxMonsterCount = 4;

    /// <summary>
    /// a larger map holds more creatures: each map size level raises both caps
    /// </summary>
    public void IncreaseMaxCountByMapSize(int mapSizeLevel)
    {
        maxAnimalCount += mapSizeLevel * 2;
        maxMonsterCount += mapSizeLevel * 2;
    }
}
