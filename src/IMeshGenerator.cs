using UnityEngine;
using System.Collections.Generic;

public interface IMeshGenerator
{
	/// <summary>
	/// Generates the meshes.
	/// </summary>
	void GenerateMeshes(List<Chunk> chunks);
    /// <summary>
    /// Single-chunk counterpart of GenerateMeshes, which takes a list.
    /// </summary>
    void GenMesh(Chunk chunk);
}
