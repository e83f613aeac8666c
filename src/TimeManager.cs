using UnityEngine;

/// <summary>
/// the game clock: runs only while the world is loaded, World advances it each frame
/// </summary>
public class TimeManager : MonoInstance<TimeManager>
{
    /// <summary>
    /// game seconds
    /// </summary>
    public float time;

    /// <summary>
    /// the game time at which the scene last became playable
    /// </summary>
    public float sceneTime;

    public void UpdateTime()
    {
        time += Time.deltaTime;
    }

    public void SetSceneTime()
    {
        sceneTime = time;
    }
}
