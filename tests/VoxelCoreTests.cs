/*
 * These tests run mesh generation, coordinate mapping and water flow on small maps, with no game
 * running. The static constructor prepares the block material holder and the block registries
 * once. Each test builds its own 3 x 3 map and sets blocks. It then either meshes chunk (0, 0)
 * through MeshGenerator and inspects the chunk's per-atlas vertex, uv, colour and index lists, or
 * ticks the map.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class VoxelCoreTests
{
    static VoxelCoreTests()
    {
        var root = SceneBuilder.CreateRoot();
        SceneBuilder.BuildBlockMaterialHolder(root);
        root.SetActive(true);
        Block.InitializeAllBlocks();
        Block.InitBlockPropertys();
    }

    // a 3 x 3 grid around chunk (0, 0): chunks -1..1, only (0, 0) is inside the ring
    private static Map NewMap()
    {
        var map = new Map(3, 3);
        map.InitializeGridChunks(0, 0);
        return map;
    }

    // meshes chunk (0, 0) as World does and returns it
    private static Chunk Mesh(Map map)
    {
        Chunk chunk = map.GetChunk(0, 0);
        // set before meshing; the first test checks that GenerateMeshes clears it and queues the
        // chunk in chunksNeedToMesh.
        chunk.needGenMesh = true;
        new MeshGenerator(new BatchProcessor<Chunk>(), map).GenerateMeshes(new List<Chunk> { chunk });
        return chunk;
    }

    // the quads of one atlas lying inside the box [min, max]
    private static int CountQuads(Chunk chunk, int atlas, Vector3 min, Vector3 max)
    {
        int count = 0;
        BetterList<Vector3> vertices = chunk.verticeMap[atlas];
        // vertices come four to a quad, so i steps by 4, and a quad counts only when all four
        // corners lie inside the inclusive box.
        for (int i = 0; i < vertices.size; i += 4)
        {
            bool inside = true;
            for (int j = i; j < i + 4; j++)
            {
                Vector3 v = vertices[j];
                inside &= v.x >= min.x && v.x <= max.x && v.y >= min.y && v.y <= max.y && v.z >= min.z && v.z <= max.z;
            }
            count += inside ? 1 : 0;
        }
        return count;
    }

    [Fact]
    public void EveryDrawnShapeEmitsItsFacesInItsAtlas()
    {
        // one block type per MeshGenerator.Add* method, with the metadata it reads
        var shapes = new (BlockType type, int meta)[]
        {
            (BlockType.BedHead, 1), (BlockType.Chair, 0), (BlockType.Clock, 0), (BlockType.Flower, 0), (BlockType.WoodDoor, 1),
            (BlockType.Fence, 0), (BlockType.FenceGate, 1), (BlockType.Fire, 0), (BlockType.Glass, 0), (BlockType.Ladder, 1),
            (BlockType.LavaFlow, 5), (BlockType.LavaStill, 0), (BlockType.Water, 0), (BlockType.Photo, 1), (BlockType.WaterLilyPad, 0),
            (BlockType.Stairs, 1), (BlockType.Table, 0), (BlockType.Torch, 0), (BlockType.Snow, 0), (BlockType.Vine, 1),
            (BlockType.WaterFlow, 5), (BlockType.WaterStill, 0), (BlockType.Wheat, 2)
        };
        Map map = NewMap();
        for (int i = 0; i < shapes.Length; i++)
        {
            // five to a row, three blocks apart: shape 7 sits at x 7, z 4 and shape 22 at x 7, z
            // 13, all inside chunk (0, 0) at height 2.
            int x = 1 + 3 * (i % 5), z = 1 + 3 * (i / 5);
            map.SetBlockType(x, 2, z, shapes[i].type);
            map.SetBlockMetaData(x, 2, z, shapes[i].meta);
        }
        // the fire stands on stone
        map.SetBlockType(1 + 3 * 2, 1, 1 + 3 * 1, BlockType.Stone);

        Chunk chunk = Mesh(map);

        for (int i = 0; i < shapes.Length; i++)
        {
            int x = 1 + 3 * (i % 5), z = 1 + 3 * (i / 5);
            // the atlas is the first texture index of the type's material.
            int atlas = BlockMaterialHolder.blockMaterials[(int) shapes[i].type].textureIndexs[0];
            // the box reaches 0.6 past each cell's sides; with shapes three apart, x + 1.6 stays
            // short of the next box's x + 2.4, so no neighbour's quad is counted.
            int quads = CountQuads(chunk, atlas, new Vector3(x - 0.6f, 1.4f, z - 0.6f), new Vector3(x + 1.6f, 3.6f, z + 1.6f));
            Assert.True(quads > 0, shapes[i].type + " emitted no face in atlas " + atlas);
        }
        for (int atlas = 0; atlas < SceneBuilder.AtlasCount; atlas++)
        {
            // each quad carries 4 vertices, 4 uvs and 4 colours and 6 indices for its two
            // triangles, and genMeshVerticeIndexList holds the vertex count.
            int quads = chunk.verticeMap[atlas].size / 4;
            Assert.Equal(quads * 4, chunk.uvMap[atlas].size);
            Assert.Equal(quads * 4, chunk.colorMap[atlas].size);
            Assert.Equal(quads * 6, chunk.indeiceMap[atlas].size);
            Assert.Equal(quads * 4, chunk.genMeshVerticeIndexList[atlas]);
        }
        Assert.False(chunk.needGenMesh);
        Assert.Equal(1, map.chunksNeedToMesh.Count);
        Assert.Same(chunk, map.chunksNeedToMesh.Dequeue());
    }

    [Fact]
    public void FacesBetweenOpaqueBlocksAreHidden()
    {
        Map map = NewMap();
        map.SetBlockType(5, 5, 5, BlockType.Stone);
        map.SetBlockType(6, 5, 5, BlockType.Stone);
        map.SetBlockType(6, 6, 5, BlockType.Glass);

        Chunk chunk = Mesh(map);

        // two stones: 12 faces, less the two they share; the face under the glass still shows
        Assert.Equal(10 * 4, chunk.verticeMap[8].size);
        // the box is flat at y 6 over (6, 5, 5), so it matches only that stone's top face.
        Assert.Equal(1, CountQuads(chunk, 8, new Vector3(6, 6, 5), new Vector3(7, 6, 6)));
    }

    [Fact]
    public void ANeighbourChunksBlocksAreSeenAcrossTheBorder()
    {
        Map map = NewMap();
        // in chunk (1, 0), beside the empty cell (15, 5, 5) of chunk (0, 0)
        map.SetBlockType(16, 5, 5, BlockType.Stone);

        Chunk chunk = Mesh(map);
        // one quad: the neighbour stone's west face on the plane x 16, shown because the cell west
        // of it is empty.
        Assert.Equal(4, chunk.verticeMap[8].size);
        Assert.Equal(1, CountQuads(chunk, 8, new Vector3(16, 5, 5), new Vector3(16, 6, 6)));

        // a stone on this side of the border hides that face and shows none toward the neighbour's stone
        map.SetBlockType(15, 5, 5, BlockType.Stone);
        Mesh(map);
        // the new stone's six faces, less the one against its neighbour, give five quads and 20
        // vertices.
        Assert.Equal(5 * 4, chunk.verticeMap[8].size);
        Assert.Equal(0, CountQuads(chunk, 8, new Vector3(16, 5, 5), new Vector3(16, 6, 6)));
    }

    [Fact]
    public void NegativeWorldPositionsMapToTheirChunk()
    {
        Map map = NewMap();
        Assert.Equal(-1, map.chunkRectMinX);
        // chunk -1 times 16 gives -16.
        Assert.Equal(-16, map.chunkRectMinBlockZ);

        map.SetBlockType(-1, 5, -16, BlockType.Stone);
        map.SetBlockMetaData(-1, 5, -16, 3);

        // -1 & 15 is 15 and -16 & 15 is 0, so the block is local (15, 5, 0) of chunk (-1, -1).
        Assert.Equal(BlockType.Stone, map.GetChunk(-1, -1).GetBlockType(15, 5, 0));
        Assert.Equal(3, map.GetChunk(-1, -1).GetBlockMetaData(15, 5, 0));
        Assert.Equal(BlockType.Stone, map.GetBlock(-1, 5, -16).type);
        // one above the column's only block, at y 5.
        Assert.Equal(6, map.GetPrecipitationHeight(-1, -16));
        Assert.True(map.GetChunk(-1, -1).isBlockDirty);
        // one block further is chunk (-2, -1), outside the loaded rect
        Assert.Null(map.GetBlock(-17, 5, -16));
        Assert.Equal(BlockType.Air, map.GetBlockType(-17, 5, -16));
    }

    [Fact]
    public void FlowingWaterSpreadsALevelLowerEachTickAndDriesWithoutItsSource()
    {
        Map map = NewMap();
        for (int x = 0; x < 16; x++)
        {
            for (int z = 0; z < 16; z++)
            {
                map.SetBlockType(x, 4, z, BlockType.Stone);
            }
        }
        map.SetBlockType(8, 5, 8, BlockType.WaterStill);

        map.UpdateTick(null);
        // a single tick carries the flow one block: (9, 5, 8) at level 4, while (10, 5, 8) stays
        // air.
        Assert.Equal(BlockType.WaterFlow, map.GetBlockType(9, 5, 8));
        Assert.Equal(4, map.GetBlockMetaData(9, 5, 8));
        Assert.Equal(BlockType.Air, map.GetBlockType(10, 5, 8));
        Assert.True(map.GetChunk(0, 0).markedUpdate);

        for (int i = 0; i < 5; i++)
        {
            map.UpdateTick(null);
        }
        // after six ticks the level drops one per block, from 4 at x 9 to 1 at x 12, and x 13
        // stays dry.
        Assert.Equal(1, map.GetBlockMetaData(12, 5, 8));
        Assert.Equal(BlockType.Air, map.GetBlockType(13, 5, 8));

        // with the source replaced by stone nothing feeds the flow, and five ticks empty it.
        map.SetBlockType(8, 5, 8, BlockType.Stone);
        for (int i = 0; i < 5; i++)
        {
            map.UpdateTick(null);
        }
        Assert.Equal(BlockType.Air, map.GetBlockType(9, 5, 8));
        Assert.Equal(BlockType.Air, map.GetBlockType(12, 5, 8));
    }
}
