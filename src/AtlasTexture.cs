using UnityEngine;

/// <summary>
/// one block texture atlas: the UV rect (0..1, x/y bottom-left) of each tile, by tile index
/// </summary>
[System.Serializable]
public class AtlasTexture
{
    public Rect[] uv;
}
