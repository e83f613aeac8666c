/// <summary>
/// The in-game shop.
/// </summary>
public class Shop
{
    public Shop()
    {
    }
}
