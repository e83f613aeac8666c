using System;
using System.IO;
using UnityEngine;
using Xunit;

// the game runs on one engine loop and static singletons: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// a game started through the host's scene builder, run until its world is loaded; destroyed on Dispose
/// </summary>
public class TestGame : IDisposable
{
    public readonly GameObject root;
    public readonly World world;
    public readonly string dataPath;

    /// <summary>
    /// the constructor xUnit uses for a class fixture: world 1, not the tutorial, a new temporary
    /// folder
    /// </summary>
    public TestGame() : this(1, false, null)
    {
    }

    /// <summary>
    /// a game of that world id, in the tutorial or not, in that data folder (a new temporary one when null)
    /// </summary>
    public static TestGame Start(int worldID, bool tutorial, string dataPath)
    {
        return new TestGame(worldID, tutorial, dataPath);
    }

    private TestGame(int worldID, bool tutorial, string dataPath)
    {
        // a fresh folder means no save from an earlier game is found
        this.dataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "voxel-tests-" + Guid.NewGuid().ToString("N"));
        root = SceneBuilder.BuildGame(this.dataPath, worldID, tutorial);
        // Unity runs the Awake of the scene's components here, on activation
        root.SetActive(true);
        world = MonoInstance<World>.instance;
        Program.RunUntilLoaded(world);
    }

    /// <summary>
    /// a component on an inactive object, so that its Awake does not run
    /// </summary>
    public static T Inactive<T>() where T : Component
    {
        GameObject go = new GameObject(typeof(T).Name);
        // deactivated before AddComponent; the other order would run Awake at once
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// a map of 2 x 2 chunks (blocks 0..31) with the block registry ready, floored with stone at y 64
    /// </summary>
    public static Map SmallMap()
    {
        Block.InitializeAllBlocks();
        Block.InitBlockPropertys();
        Map map = new Map(2, 2);
        map.InitializeGridChunks(1, 1);
        for (int x = 0; x < 32; x++)
        {
            for (int z = 0; z < 32; z++)
            {
                map.SetBlockType(x, 64, z, BlockType.Stone);
            }
        }
        return map;
    }

    public EntityPlayer Player
    {
        get { return world.player; }
    }

    public void Run(float seconds)
    {
        Program.RunSeconds(seconds);
    }

    public void Dispose()
    {
        UnityEngine.Object.Destroy(root);
    }
}
