/// <summary>
/// the achievement table loader; nothing in the game reads achievements, so it loads nothing
/// </summary>
public static class AchievementFileReader
{
    public static bool SetAchievementAttribute()
    {
        return true;
    }
}
