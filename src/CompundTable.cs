/// <summary>
/// The crafting recipes (spelling kept).
/// </summary>
public static class CompundTable
{
    /// <summary>
    /// builds the table; it holds no recipes yet
    /// </summary>
    public static void Init()
    {
    }
}
