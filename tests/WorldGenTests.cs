/*
 * Generate builds a square map, fills every chunk with terrain from a seeded MyTerrainGenMethod,
 * and populates only the visible chunks. UseWorld runs first and points the static World singleton
 * at that map. Light lights each chunk and then spreads sky light over chunk boundaries. Shared
 * also gives chunk objects and meshes to a 16 x 16 map, but only once, caching it in a static
 * field that the first and third tests both read; the other tests generate their own maps. The
 * threaded test puts the static World.isUseMultiThread back in a finally block.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// terrain, decorations, lighting and chunk objects, joined the way World.GenerateWorld joins them
/// </summary>
public class WorldGenTests
{
    /// <summary>
    /// fixed, so the heights MyTerrainGenMethod computes again inside the test match the generated
    /// map.
    /// </summary>
    private const int Seed = 20240611;

    private static World world;
    private static Map shared;

    // a World that never wakes (its root stays inactive), holding the map HouseGenerator writes through
    private static World UseWorld(Map map, bool bossStage)
    {
        // created once; later calls only swap the map and the stage fields.
        if (world == null)
        {
            Block.InitializeAllBlocks();
            Block.InitBlockPropertys();
            GameObject root = SceneBuilder.CreateRoot();
            SceneBuilder.BuildBlockMaterialHolder(root);
            root.SetActive(true);
            // on a second root that is never activated, unlike the material holder's root.
            world = SceneBuilder.Add<World>(SceneBuilder.CreateRoot(), "World");
        }
        MonoInstance<World>.instance = world;
        world.map = map;
        world.isInBossStage = bossStage;
        // a fixed boss stage seed, so boss-stage maps come out the same each time.
        world.bossStageSeed = 7;
        return world;
    }

    private static Map Generate(int width, int seed, bool bossStage)
    {
        Map map = new Map(width, width);
        UseWorld(map, bossStage);
        map.InitializeGridChunks(2, 3);
        var terrain = new TerrainGenerator(map, new BatchProcessor<Chunk>(), new MyTerrainGenMethod(seed));
        // terrain for every chunk but decoration only for the visible ones, which leaves the outer
        // ring as plain terrain.
        terrain.GenerateChunkTerrain(map.GetAllChunks());
        terrain.Populate(map.GetAllVisibleChunks());
        return map;
    }

    private static void Light(Map map)
    {
        var light = new LightProcessor(new BatchProcessor<Chunk>(), map);
        // each chunk is lit on its own first; the boundary pass then carries sky light between
        // chunks.
        light.LightChunks(map.GetAllChunks());
        light.SpreadExtBoundarySkyLight(map.GetAllChunks());
    }

    // the 16 x 16 map World makes, generated, decorated, lit and meshed as GenerateWorld does
    private static Map Shared()
    {
        if (shared != null)
        {
            UseWorld(shared, false);
            return shared;
        }
        Map map = Generate(16, Seed, false);
        Light(map);
        foreach (Chunk chunk in map.GetAllChunks())
        {
            // every chunk gets an inactive ChunkGameObject and has needGenMesh cleared; only the
            // visible chunks are marked again, so the ring is never meshed.
            chunk.chunkGameObject = new GameObject(chunk.ToString()).AddComponent<ChunkGameObject>();
            chunk.chunkGameObject.Init();
            chunk.chunkGameObject.gameObject.SetActive(false);
            chunk.needGenMesh = false;
        }
        foreach (Chunk chunk in map.GetAllVisibleChunks())
        {
            chunk.needGenMesh = true;
        }
        new MeshGenerator(new BatchProcessor<Chunk>(), map).GenerateMeshes(map.GetAllChunks());
        // drains the queue that GenerateMeshes filled, turning each chunk's lists into Unity
        // meshes.
        while (map.chunksNeedToMesh.Count > 0)
        {
            Chunk chunk = map.chunksNeedToMesh.Dequeue();
            chunk.chunkGameObject.CreateFromChunk(chunk);
        }
        shared = map;
        return map;
    }

    [Fact]
    public void WorldIsGeneratedDecoratedLitAndMeshed()
    {
        Map map = Shared();
        var method = new MyTerrainGenMethod(Seed);
        var materials = MonoInstance<BlockMaterialHolder>.instance.materials;

        // the ring at the low x edge is never populated: plain terrain at the seed's heights
        for (int cz = 0; cz < 16; cz++)
        {
            Chunk chunk = map.GetRectLocalChunk(0, cz);
            for (int x = 0; x < 16; x++)
            {
                for (int z = 0; z < 16; z++)
                {
                    // the column height at world block coordinates, the chunk index times 16 plus
                    // the local offset.
                    int h = method.GetHeight((chunk.chunkX << 4) + x, (chunk.chunkZ << 4) + z);
                    Assert.Equal(BlockType.BedRock, chunk.GetBlockType(x, 0, z));
                    Assert.Equal(BlockType.Stone, chunk.GetBlockType(x, h - 4, z));
                    // a column at WATER_LEVEL + 1 or lower is topped with sand, and a higher one
                    // with grass.
                    Assert.Equal(h > MyTerrainGenMethod.WATER_LEVEL + 1 ? BlockType.GrassLand : BlockType.Sand, chunk.GetBlockType(x, h, z));
                    BlockType above = chunk.GetBlockType(x, h + 1, z);
                    // below WATER_LEVEL the cell above the surface holds water, from SNOW_LEVEL up
                    // it holds snow, and otherwise air.
                    Assert.Equal(h < MyTerrainGenMethod.WATER_LEVEL ? BlockType.Water : h >= MyTerrainGenMethod.SNOW_LEVEL ? BlockType.Snow : BlockType.Air, above);
                    Assert.Equal(15, chunk.GetLightValue(x, h + 1, z));
                }
            }
        }

        int houses = 0;
        int covered = 0;
        foreach (Chunk chunk in map.GetAllVisibleChunks())
        {
            for (int x = 0; x < 16; x++)
            {
                for (int z = 0; z < 16; z++)
                {
                    bool open = true;
                    // scans each column from y 127 down to 1; cells stay open until the first
                    // block that renders as a normal block, and every other cell after that counts
                    // as covered.
                    for (int y = 127; y > 0; y--)
                    {
                        BlockType type = chunk.GetBlockType(x, y, z);
                        if (type == BlockType.WoodDoor)
                        {
                            // counts every door block, not whole houses.
                            houses++;
                        }
                        if (Block.blocks[(int) type].RenderAsNormalBlock())
                        {
                            open = false;
                        }
                        else if (open)
                        {
                            Assert.Equal(15, chunk.GetLightValue(x, y, z));
                        }
                        else
                        {
                            // under cover: darker than the open sky
                            Assert.InRange(chunk.GetLightValue(x, y, z), 0, 14);
                            covered++;
                        }
                    }
                }
            }

            ChunkGameObject cgo = chunk.chunkGameObject;
            Assert.True(cgo.hasConvertToUnityMesh);
            Assert.True(cgo.gameObject.activeSelf);
            int vertices = 0;
            for (int i = 0; i < cgo.meshFilters.Length; i++)
            {
                Assert.Equal(materials[i], cgo.meshFilters[i].GetComponent<MeshRenderer>().material);
                // each mesh's triangle list must be as long as the chunk's index list for the same
                // atlas.
                Assert.Equal(chunk.indeiceMap[i].size, cgo.meshFilters[i].mesh.triangles.Length);
                vertices += cgo.meshFilters[i].mesh.vertices.Length;
            }
            Assert.True(vertices > 0);
        }
        Assert.True(houses > 0);
        Assert.True(covered > 0);
        // the hidden ring gets no mesh
        Assert.False(map.GetRectLocalChunk(0, 0).chunkGameObject.hasConvertToUnityMesh);
    }

    [Fact]
    public void SameSeedGivesSameTerrainSequentialOrThreaded()
    {
        Map first = Generate(4, Seed, false);
        Map second;
        // the static flag is set only for the second generation and restored in finally, so later
        // tests generate sequentially.
        World.isUseMultiThread = true;
        try
        {
            second = Generate(4, Seed, false);
        }
        finally
        {
            World.isUseMultiThread = false;
        }
        // the next seed must change the blocks of at least one chunk.
        Map other = Generate(4, Seed + 1, false);
        bool differs = false;
        for (int x = 0; x < 4; x++)
        {
            for (int z = 0; z < 4; z++)
            {
                Chunk a = first.GetRectLocalChunk(x, z);
                Assert.Equal(a.blockIds, second.GetRectLocalChunk(x, z).blockIds);
                // reads biome column (x, z) of each chunk, using the loop indices as local
                // coordinates.
                Assert.Equal(a.GetBiomeAt(x, z), second.GetRectLocalChunk(x, z).GetBiomeAt(x, z));
                differs |= !System.Linq.Enumerable.SequenceEqual(a.blockIds, other.GetRectLocalChunk(x, z).blockIds);
            }
        }
        Assert.True(differs);
    }

    [Fact]
    public void HouseIsWrittenAcrossChunkBorders()
    {
        Map map = Shared();
        int doors = 0;
        foreach (Chunk chunk in map.GetAllChunks())
        {
            for (int i = 0; i < chunk.blockIds.Length; i++)
            {
                if (chunk.blockIds[i] != (byte) BlockType.WoodDoor)
                {
                    continue;
                }
                doors++;
                // the house stands on the corner of its chunk (x, z local 15): the door two blocks into the +z chunk
                int x = (chunk.chunkX << 4) + (i >> 11);
                int y = (i >> 4) & 127;
                int z = (chunk.chunkZ << 4) + (i & 15);
                Assert.Equal(15, x & 15);
                Assert.Equal(1, z & 15);
                Assert.Equal(BlockType.WoodDoorTop, map.GetBlockType(x, y + 1, z));
                // front wall in the +x +z chunk, back wall and windows in the chunk the house belongs to, and in the +x one
                Assert.Equal(BlockType.RedBrick, map.GetBlockType(x + 1, y, z));
                Assert.Equal(BlockType.RedBrick, map.GetBlockType(x - 1, y, z - 5));
                Assert.Equal(BlockType.Glass, map.GetBlockType(x - 3, y + 1, z - 2));
                Assert.Equal(BlockType.Glass, map.GetBlockType(x + 3, y + 1, z - 2));
                Assert.Equal(BlockType.Wood, map.GetBlockType(x + 3, y, z - 5));
            }
        }
        Assert.True(doors > 0);
    }

    [Fact]
    public void LightCrossesChunkBorders()
    {
        // the flat boss arena; a sealed tunnel under it from one chunk into the next, a torch at its end
        Map map = Generate(3, Seed, true);
        // five blocks below the arena surface, in solid ground, so only the cells cleared here are
        // open.
        int y = MyTerrainGenMethod.ARENA_HEIGHT - 5;
        Chunk a = map.GetRectLocalChunk(0, 1);
        Chunk b = map.GetRectLocalChunk(1, 1);
        // the torch is at local x 13 of a, with air through x 15 and on into b at x 0 and 1, while
        // x 2 of b stays solid.
        a.SetBlockType(13, y, 8, BlockType.Torch);
        a.SetBlockType(14, y, 8, BlockType.Air);
        a.SetBlockType(15, y, 8, BlockType.Air);
        b.SetBlockType(0, y, 8, BlockType.Air);
        b.SetBlockType(1, y, 8, BlockType.Air);
        Light(map);
        Assert.Equal(15, a.GetLightValue(8, MyTerrainGenMethod.ARENA_HEIGHT + 1, 8));
        // light falls by one per block from 14 at the torch: 12 at a's x 15, then 11 and 10 across
        // the border, and 0 in the solid block after.
        Assert.Equal(14, a.GetLightValue(13, y, 8));
        Assert.Equal(12, a.GetLightValue(15, y, 8));
        Assert.Equal(11, b.GetLightValue(0, y, 8));
        Assert.Equal(10, b.GetLightValue(1, y, 8));
        Assert.Equal(0, b.GetLightValue(2, y, 8));
    }

    [Fact]
    public void BaseCampAndSpawnStandOnTheGroundUnderTrees()
    {
        // world seed 1 grows a tree over the new player's column (8, 8), the spawn of the host's scene
        Map map = Generate(8, 1, false);
        World w = UseWorld(map, false);
        // an inactive player component, so its Awake never runs.
        w.player = TestGame.Inactive<EntityPlayer>();
        w.portalController = new PortalController(w, map);
        w.worldPlayerSpawnPosition = new Vector3(8.5f, 100f, 8.5f);
        // precipitation height is one above the top block, so leaves top column (8, 8).
        Assert.Equal(BlockType.Leaves, map.GetBlockType(8, map.GetPrecipitationHeight(8, 8) - 1, 8));
        new BaseCampGenerator(map, 1).GenerateBuildings(w.worldPlayerSpawnPosition);
        // the spawn height GenerateBuildings leaves: grass must lie just below it and the player
        // must stand at it.
        int y = (int) w.worldPlayerSpawnPosition.y;
        Assert.Equal(BlockType.GrassLand, map.GetBlockType(8, y - 1, 8));
        Assert.Equal(y, (int) w.player.pos.y);
        // the controller's first portal.
        Vector3i portal = w.portalController.portals[0];
        // the portal, in the ground on the other side, is not over the air under a crown either
        Assert.Equal(BlockType.Dirt, map.GetBlockType(portal.x, portal.y - 1, portal.z));
    }
}
