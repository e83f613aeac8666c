/// <summary>
/// the consumable price table loader; nothing in the game reads those prices, so it loads nothing
/// </summary>
public static class MoneyFileReader
{
    public static bool SetConsumableMoney()
    {
        return true;
    }
}
