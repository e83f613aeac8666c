using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// builds the starting base camp around the player, once per world
/// </summary>
public class BaseCampGenerator
{
    // the chunks the base camp changed, to be saved; empty until GenerateBuildings runs
    public List<Chunk> populatedChunks = new List<Chunk>();

    private Map map;
    private int seed;

    public BaseCampGenerator(Map map, int seed)
    {
        this.map = map;
        this.seed = seed;
    }

    /// <summary>
    /// playerPos in world coordinates
    /// </summary>
    public void GenerateBuildings(Vector3 playerPos)
    {
        throw new System.NotImplementedException("base camp (BaseCampGenerator.GenerateBuildings)");
    }
}
