/// <summary>
/// The crafting recipes.
/// </summary>
public static class CompundTable
{
    /// <summary>
    /// builds the table; it holds no recipes
    /// </summary>
    public static void Init()
    {
    }
}
