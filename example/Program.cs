using UnityEngine;

/// <summary>
/// starts the game the way the Unity player would: builds the scene and runs frames
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        var root = SceneBuilder.CreateRoot();
        SceneBuilder.BuildBlockMaterialHolder(root);
        root.SetActive(true);
        EngineLoop.Step(1 / 30f);
        Debug.Log("block materials ready: " + (obleTro_BlockMaterialHolder.blockMaterials[(int)BlockType.GrassLand] != null));
    }
}
