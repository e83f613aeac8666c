using UnityEngine;

/// <summary>
/// the time of day. World counts one tick a second and passes the count here.
/// A day is totalTicksPerDay ticks: the first half is day (a new world starts at 300, noon),
/// the second half night (the boss stage is fixed at 900, midnight).
/// </summary>
public class DayNightCycleController : MonoInstance<DayNightCycleController>
{
    public int totalTicksPerDay = 1200;

    public Transform sun;
    public Transform moon;

    private int ticks;   // ticks since the world began

    public void Initialize(int ticks)
    {
        ForceSetTime(ticks);
    }

    /// <summary>
    /// the clock moved on
    /// </summary>
    public void SetTime(int ticks)
    {
        this.ticks = ticks;
    }

    // the sun rises at a day's first tick, shines straight down at noon and sets at its half; the moon is opposite
    private void Update()
    {
        float angle = 360f * (ticks % totalTicksPerDay) / totalTicksPerDay;
        sun.rotation = Quaternion.Euler(angle, 0f, 0f);
        moon.rotation = Quaternion.Euler(angle + 180f, 0f, 0f);
    }

    /// <summary>
    /// the clock jumped (after sleeping)
    /// </summary>
    public void ForceSetTime(int ticks)
    {
        SetTime(ticks);
    }

    /// <summary>
    /// the tick of the next morning when ticks falls at night, else ticks
    /// </summary>
    public int SetToDayTime(int ticks)
    {
        int timeOfDay = ticks % totalTicksPerDay;
        if (timeOfDay < totalTicksPerDay / 2)
        {
            return ticks;
        }
        return ticks - timeOfDay + totalTicksPerDay;
    }

    /// <summary>
    /// monsters come out at night
    /// </summary>
    public bool IsAtNight()
    {
        return ticks % totalTicksPerDay >= totalTicksPerDay / 2;
    }

    /// <summary>
    /// the sun is down, so the bed may be used
    /// </summary>
    public bool IsSkyDark()
    {
        return IsAtNight();
    }
}
