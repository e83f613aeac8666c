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

    // one child mesh per atlas, drawn with that atlas's material; made by Init
    public MeshFilter[] meshFilters;

    /// <summary>
    /// called once after the prefab is instantiated
    /// </summary>
    public void Init()
    {
        Material[] materials = MonoInstance<BlockMaterialHolder>.instance.materials;
        meshFilters = new MeshFilter[materials.Length];
        for (int i = 0; i < materials.Length; i++)
        {
            GameObject child = new GameObject("Atlas" + i);
            child.transform.parent = transform;
            child.transform.localPosition = Vector3.zero;
            meshFilters[i] = child.AddComponent<MeshFilter>();
            // Each atlas gets its own Mesh, which CreateFromChunk clears and refills.
            meshFilters[i].mesh = new Mesh();
            child.AddComponent<MeshRenderer>().material = materials[i];
        }
        hasConvertToUnityMesh = false;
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
        for (int i = 0; i < meshFilters.Length; i++)
        {
            Mesh mesh = meshFilters[i].mesh;
            // Cleared first because the old triangles may index past a shorter new vertex array.
            mesh.Clear();
            // The chunk must hold one buffer per atlas, in the same order as the materials.
            mesh.vertices = chunk.verticeMap[i].ToArray();
            mesh.uv = chunk.uvMap[i].ToArray();
            mesh.colors32 = chunk.colorMap[i].ToArray();
            // Triangles are set last, once the vertices they index exist.
            mesh.triangles = chunk.indeiceMap[i].ToArray();
            // an atlas with nothing to draw is switched off
            meshFilters[i].gameObject.SetActive(mesh.vertices.Length > 0);
        }
        hasConvertToUnityMesh = true;
        gameObject.SetActive(true);
    }
}
