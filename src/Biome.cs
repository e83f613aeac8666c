using UnityEngine;

/// <summary>
/// a biome and the tints its plants take; Chunk.GetBiomeAt gives the index into biomeList
/// </summary>
public class Biome
{
    // the registry, filled by terrain generation
    public static Biome[] biomeList;

    // tint of grass land tops and the grass sprite
    public Color grassColor;

    // tint of leaves and vines
    public Color foliageColor;
}
