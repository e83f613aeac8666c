public static class MathHelper
{
    /// <summary>
    /// floor toward negative infinity, so that negative block coordinates map to the right chunk through &gt;&gt; 4
    /// </summary>
    public static int FastFloor(float f)
    {
        int i = (int)f;
        return f < i ? i - 1 : i;
    }
}
