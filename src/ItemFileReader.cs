/// <summary>
/// the item drawing table loader; nothing in the game reads that table, so it loads nothing
/// </summary>
public static class ItemFileReader
{
    public static bool SetItemDrawing()
    {
        return true;
    }
}
