using UnityEngine;

/// <summary>
/// a stopwatch for timing one step at a time: Start, then EndAndLog logs the label and the milliseconds since Start
/// </summary>
public static class MyProfiler
{
    private static System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();

    public static void Start()
    {
        stopwatch.Restart();
    }

    public static void EndAndLog(string label)
    {
        stopwatch.Stop();
        Debug.Log(label + " " + stopwatch.ElapsedMilliseconds + " ms");
    }
}
