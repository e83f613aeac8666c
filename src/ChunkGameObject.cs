using UnityEngine;

/// <summary>
/// the component on the chunk prefab: shows a chunk's mesh buffers as Unity meshes
/// </summary>
public class ChunkGameObject : MonoBehaviour
{
    // where the chunk goes once its mesh is converted; set from the background thread too
    public Vector3 newPos;

    // the Unity meshes show the chunk's current buffers
    public bool hasConvertToUnityMesh;

    /// <summary>
    /// called once after the prefab is instantiated
    /// </summary>
    public void Init()
    {
        throw new System.NotImplementedException("chunk meshes in Unity (ChunkGameObject.Init)");
    }

    /// <summary>
    /// marks the Unity meshes out of date; only sets a flag, as it runs on the background thread too
    /// </summary>
    public void Reset()
    {
        hasConvertToUnityMesh = false;
    }

    /// <summary>
    /// turns the mesh buffers MeshGenerator filled in the chunk into Unity meshes and shows the chunk again
    /// </summary>
    public void CreateFromChunk(Chunk chunk)
    {
        throw new System.NotImplementedException("chunk meshes in Unity (ChunkGameObject.CreateFromChunk)");
    }
}
