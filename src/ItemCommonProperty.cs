/// <summary>
/// What every registered item has: its category.
/// </summary>
public class ItemCommonProperty
{
    public ItemType itemType;

    public ItemCommonProperty(ItemType itemType)
    {
        this.itemType = itemType;
    }
}
