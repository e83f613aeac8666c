using UnityEngine;

/// <summary>
/// The host's part of the Unity scene: builds the objects the scene held, with their inspector fields wired,
/// under one root that stays inactive until everything is in place, so that every Awake sees a complete scene.
/// </summary>
public static class SceneBuilder
{
    public const int AtlasCount = 13;

    public static GameObject CreateRoot()
    {
        var root = new GameObject("Scene");
        root.SetActive(false);
        return root;
    }

    /// <summary>
    /// a child object holding one component, left for the caller to wire before the root is activated
    /// </summary>
    public static T Add<T>(GameObject parent, string name) where T : Component
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go.AddComponent<T>();
    }

    /// <summary>
    /// the block material holder with its 13 atlases of 8x8 tiles; its Awake fills blockMaterials
    /// </summary>
    public static obleTro_BlockMaterialHolder BuildBlockMaterialHolder(GameObject root)
    {
        var holder = Add<obleTro_BlockMaterialHolder>(root, "BlockMaterialHolder");
        holder.obleTro_Atlas_List = new AtlasTexture[AtlasCount];
        holder.obleTro_Materials = new Material[AtlasCount];
        for (int a = 0; a < AtlasCount; a++)
        {
            var atlas = new AtlasTexture();
            atlas.uv = new Rect[64];
            for (int i = 0; i < 64; i++)
            {
                atlas.uv[i] = new Rect((i % 8) / 8f, (i / 8) / 8f, 1 / 8f, 1 / 8f);
            }
            holder.obleTro_Atlas_List[a] = atlas;
            holder.obleTro_Materials[a] = new Material { name = "Atlas" + a };
        }
        holder.obleTro_Material_Count = AtlasCount;
        return holder;
    }
}
