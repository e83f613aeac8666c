/// <summary>
/// The hotbar slot whose item is being bought again.
/// </summary>
public static class UIPlayingItemButtonEvent
{
    public static int currentIndex;
}
