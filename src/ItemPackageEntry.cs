/// <summary>
/// One stack of the package: an item id (-1: empty), its count and the durability of its top item.
/// </summary>
public class ItemPackageEntry
{
    /// <summary>
    /// the empty slot; shared by every empty slot, so it must never be changed
    /// </summary>
    public static readonly ItemPackageEntry emptyPackageEntry = new ItemPackageEntry(-1, 0, 0, 0);

    public int id;
    public int count;
    public int durability;
    public int maxDurability;

    public ItemPackageEntry(int id, int count, int durability, int maxDurability)
    {
        this.id = id;
        this.count = count;
        this.durability = durability;
        this.maxDurability = maxDurability;
    }

    /// <summary>
    /// one use of the tool
    /// </summary>
    public void ReduceDurability()
    {
        if (durability > 0)
        {
            durability--;
        }
    }
}
