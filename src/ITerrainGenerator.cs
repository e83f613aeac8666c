using UnityEngine;
using System.Collections.Generic;

public interface ITerrainGenerator
{
    /// <summary>
    /// Generates the terrain.
    /// </summary>
    void GenerateChunkTerrain(List<Chunk> chunks);

	/// <summary>
	/// Generate chunk terrain.
	/// </summary>
	void GenChunkTerrain(Chunk chunk);
	
    /// <summary>
    /// The list and single-chunk overloads must stay consistent for callers using either.
    /// </summary>
    void Populate(List<Chunk> chunks);

    void Populate(Chunk chunk);
}
