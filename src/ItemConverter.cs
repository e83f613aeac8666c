/// <summary>
/// Smelting and cooking against the player's package.
/// </summary>
public class ItemConverter
{
    private ItemPackage itemPackage;

    public ItemConverter(ItemPackage itemPackage)
    {
        this.itemPackage = itemPackage;
    }
}
