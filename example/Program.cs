using System;
using System.IO;
using UnityEngine;

/// <summary>
/// starts the game the way the Unity player would: builds the scene, runs frames until the world is loaded and a few
/// seconds more, pauses the application so the game saves, and tells where the player stands.
/// Arguments (all optional): --world ID, --tutorial, --data FOLDER, --seconds N
/// </summary>
public static class Program
{
    /// <summary>
    /// 30 frames per game second, so the 1800 frames of RunUntilLoaded are 60 seconds.
    /// </summary>
    public const float FrameTime = 1 / 30f;

    public static void Main(string[] args)
    {
        int worldID = 1;
        bool tutorial = false;
        string data = Path.Combine(Environment.CurrentDirectory, "saves");
        float seconds = 5;
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                // Takes the next argument as the value. A flag given last, or a value that is not
                // a number, throws before the scene is built. Unknown arguments are ignored.
                case "--world": worldID = int.Parse(args[++i]); break;
                case "--tutorial": tutorial = true; break;
                case "--data": data = args[++i]; break;
                case "--seconds": seconds = float.Parse(args[++i]); break;
            }
        }
        var root = SceneBuilder.BuildGame(data, worldID, tutorial);
        root.SetActive(true);
        var world = MonoInstance<World>.instance;
        RunUntilLoaded(world);
        RunSeconds(seconds);
        // Pausing is what makes the game save, so the report comes after it.
        EngineLoop.SendApplicationPause(true);
        Debug.Log("world " + worldID + " loaded, day tick " + world.timeTicks + ", player at " + world.player.pos + ", saved in " + data);
    }

    /// <summary>
    /// runs frames until World.isLoaded (at most a minute of game time)
    /// </summary>
    public static void RunUntilLoaded(World world)
    {
        for (int frame = 0; frame < 1800 && !world.isLoaded; frame++)
        {
            EngineLoop.Step(FrameTime);
        }
    }

    public static void RunSeconds(float seconds)
    {
        // The float sum decides the frame count: 5 seconds gives about 150 frames, give or take
        // one from rounding.
        for (float t = 0; t < seconds; t += FrameTime)
        {
            EngineLoop.Step(FrameTime);
        }
    }
}
