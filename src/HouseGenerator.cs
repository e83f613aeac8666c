/*
 * Builds, with a per-mille chance per chunk, a small brick house with a stepped wooden roof,
 * centred on the chunk's last column and row. It first scans the footprint's precipitation
 * heights. It gives up if any column is above 100 or the heights differ by more than 2. It then
 * fills every column up to the highest ground level and writes the roof rim, corner posts, brick
 * walls with a door and windows, and the roof. Every write goes through the world map singleton,
 * so the house reaches into neighbouring chunks.
 */
using UnityEngine;
using System;

public class HouseGenerator : DecorationGenerator
{
    private int width;
    private int length;
    private int height;

    /// <summary>
    /// This is a chance out of 1000; for example, 50 means a 5% chance per chunk.
    /// </summary>
    private int probabilityPermillage;      //千分率

    public HouseGenerator(int size, int height, int probability)
    {
        // The footprint is square, because width and length both come from size.
        this.width = size;
        this.length = size;
        this.height = height;
        this.probabilityPermillage = probability;
    }

    public override void Decorate(Chunk chunk, System.Random rand)
    {
        // rand.Next(1000) returns 0 to 999, so a probability of 0 never builds and 1000 or more
        // always tries.
        if (rand.Next(1000) < probabilityPermillage)
        {
            // The centre is the chunk's last column, chunkX * 16 + 15; chunk 2 gives x 47.
            int xCenter = chunk.chunkX * 16 + 16 - 1;
            int zCenter = chunk.chunkZ * 16 + 16 - 1;

            int distMinHeight = 128;
            int distMaxHeight = -1;
            // The x loop is inclusive and covers 2*width+3 columns; the z loops are exclusive and
            // cover 2*length+2 rows. The wall rows zz = -length and zz = length-1 sit
            // symmetrically inside that z range.
            for( int x=xCenter - width - 1; x<=xCenter + width + 1; x++)
            {
                for (int z = zCenter - length - 1; z < zCenter + length + 1; z++)
                {
                    int maxHigh = MonoInstance<World>.instance.map.GetPrecipitationHeight(x, z);
                    if (maxHigh < distMinHeight)
                    {
                        distMinHeight = maxHigh;
                    }
                    if (maxHigh > distMaxHeight)
                    {
                        distMaxHeight = maxHigh;
                    }
                    if (maxHigh > 100)
                    {
                        return;
                    }
                    //xCenter附近块已经出现高度差，不再生成
                    if (distMaxHeight - distMinHeight > 2)
                    {
                        return;
                    }
                }
            }
            //削平附近一块区域
            for (int x = xCenter - width - 1; x <= xCenter + width + 1; x++)
            {
                for (int z = zCenter - length - 1; z < zCenter + length + 1; z++)
                {
                    //削平所有块
                    for (int y = MonoInstance<World>.instance.map.GetPrecipitationHeight(x, z); y < distMaxHeight; y++)
                    {
                        MonoInstance<World>.instance.map.SetBlockType(x, y, z, BlockType.GrassLand);
                        MonoInstance<World>.instance.map.SetBlockType(x, y - 1, z, BlockType.Dirt);
                    }
                }
            }
            //构造房屋
            for (int x = xCenter - width - 1; x <= xCenter + width + 1; x++)
            {
                for (int z = zCenter - length - 1; z < zCenter + length + 1; z++)
                {
                    int xx = x - xCenter;
                    int zz = z - zCenter;
                    // The outermost ring, where |xx| = width+1, zz = -length-1 or zz = length, is
                    // only a roof overhang: one plank at distMaxHeight + height.
                    if (Mathf.Abs(xx) == width + 1 || zz == -length - 1 || zz == length)
                    {
                        //顶砖块
                        MonoInstance<World>.instance.map.
                            SetBlockType(x, distMaxHeight + height, z, BlockType.WoodPlank);
                    }
                    else
                    {
                        //墙砖
                        if (Mathf.Abs(xx) == width && (zz == -length || zz == length - 1))
                        {
                            //墙砖
                            for (int y = distMaxHeight; y < distMaxHeight + height; y++)
                            {
                                MonoInstance<World>.instance.map.SetBlockType(x, y, z, BlockType.Wood);
                            }
                            //砖块加固
                            for (int y = distMaxHeight + height; y < distMaxHeight + height + 2; y++)
                            {
                                MonoInstance<World>.instance.map.SetBlockType(x, y, z, BlockType.WoodPlank);
                            }
                        }
                        else if (Mathf.Abs(xx) == width || zz == -length || zz == length - 1)
                        {
                            for (int y = distMaxHeight; y < distMaxHeight + height + 1; y++)
                            {
                                MonoInstance<World>.instance.map.SetBlockType(x, y, z, BlockType.RedBrick);
                                // The door goes in the middle of the zz = length-1 wall. Its
                                // bottom and top halves both get metadata 1.
                                if (xx == 0 && zz == length - 1)
                                {
                                    if (y == distMaxHeight)
                                    {
                                        MonoInstance<World>.instance.map.SetBlockType(x, y, z, BlockType.WoodDoor);
                                        MonoInstance<World>.instance.map.SetBlockMetaData(x,y,z,1);
                                    }
                                    else if (y == distMaxHeight + 1)
                                    {
                                        MonoInstance<World>.instance.map.SetBlockType(x, y, z, BlockType.WoodDoorTop);
                                        MonoInstance<World>.instance.map.SetBlockMetaData(x,y,z,1);
                                    }
                                }
                                // On the two x walls, rows zz 0 and -1 at heights +1 and +2 become
                                // a 2 by 2 glass window.
                                if( Mathf.Abs(xx) == width )
                                {
                                    if (y == distMaxHeight + 1 || y == distMaxHeight + 2)
                                    {
                                        if (zz == 0 || zz == -1)
                                        {
                                            MonoInstance<World>.instance.map.SetBlockType(x, y, z, BlockType.Glass);
                                            continue;
                                        }
                                    }
                                }
                            }
                            MonoInstance<World>.instance.map.
                                SetBlockType(x, distMaxHeight + height + 1, z, BlockType.WoodPlank);
                        }
                        else
                        {
                            // Inside the walls, the roof height drops by one for each step away
                            // from the middle. Rows with zz >= 0 are shifted by one, so rows -1
                            // and 0 count as equally central. For width 3, at xx 0 and zz 0, y is
                            // top + 2; at |xx| 2 it is top + 1. Each column gets two planks.
                            int y = distMaxHeight + height;
                            if (zz >= 0)
                            {
                                zz += 1;
                            }
                            y += width - Mathf.Max(Mathf.Abs(xx), Mathf.Abs(zz));
                            for (int b = 0; b < 2; b++)
                            {
                                //屋顶
                                MonoInstance<World>.instance.map.SetBlockType(x, y + b, z, BlockType.WoodPlank);
                            }
                        }
                    }
                }
            }
        }
    }
}
