using UnityEngine;

/// <summary>
/// a biome and the tints its plants take; Chunk.GetBiomeAt gives the index into biomeList
/// </summary>
public class Biome
{
    // the registry, filled here so meshing never meets an empty one: 0 plains, 1 forest, 2 cold (MyTerrainGenMethod's indices)
    public static Biome[] biomeList =
    {
        new Biome { grassColor = new Color(0.55f, 0.8f, 0.35f), foliageColor = new Color(0.45f, 0.7f, 0.3f) },
        new Biome { grassColor = new Color(0.4f, 0.7f, 0.3f), foliageColor = new Color(0.3f, 0.6f, 0.2f) },
        new Biome { grassColor = new Color(0.5f, 0.7f, 0.6f), foliageColor = new Color(0.4f, 0.6f, 0.5f) }
    };

    // tint of grass land tops and the grass sprite
    public Color grassColor;

    // tint of leaves and vines
    public Color foliageColor;
}
