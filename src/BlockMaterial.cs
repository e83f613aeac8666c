using UnityEngine;

/// <summary>
/// the textures of one block type: for each face (Top, Side, Bottom, Front, Back, Extra) or sprite stage, the atlas and the UV rect
/// </summary>
public class BlockMaterial
{
    public int[] textureIndexs;
    public Rect[] uvs;

    public BlockMaterial(int count)
    {
        textureIndexs = new int[count];
        uvs = new Rect[count];
    }
}
