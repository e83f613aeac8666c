using System;
using System.Collections.Generic;

/// <summary>
/// The player's items. itemEntrys[0..5] is the hotbar (the short package); from index 6 on is the
/// store, one entry per item id. A hotbar slot holds the very store entry it shows, or the shared
/// empty entry. An entry whose count drops to 0 keeps its slot and id, so the item can be bought
/// again. itemCountList[id] is the total count of an id.
/// </summary>
public class ItemPackage
{
    private const int SHORT_PACKAGE_SIZE = 6;

    public List<ItemPackageEntry> itemEntrys = new List<ItemPackageEntry>();
    public int[] itemCountList = new int[Item.ID_COUNT];

    public ItemPackage()
    {
        for (int i = 0; i < SHORT_PACKAGE_SIZE; i++)
        {
            itemEntrys.Add(ItemPackageEntry.emptyPackageEntry);
        }
    }

    /// <summary>
    /// Adds count items of id; durability -1 means the item's full durability. A new stack also
    /// takes the first empty hotbar slot.
    /// </summary>
    public void AddItem(int id, int count, int durability)
    {
        ItemPackageEntry entry = itemEntrys[AddItemIndex(id)];
        if (entry.count == 0)
        {
            entry.durability = durability >= 0 ? durability : entry.maxDurability;
        }
        entry.count += count;
        AddItemCount(id, count);

        for (int i = 0; i < SHORT_PACKAGE_SIZE; i++)
        {
            if (itemEntrys[i] == entry)
            {
                return;
            }
        }
        for (int i = 0; i < SHORT_PACKAGE_SIZE; i++)
        {
            if (itemEntrys[i].id < 0)
            {
                itemEntrys[i] = entry;
                return;
            }
        }
    }

    /// <summary>
    /// What a new player starts with (there is no save yet): the base blocks, the sword and the
    /// pickaxe and bread in the hotbar; the hoe and the empty bucket in the store.
    /// </summary>
    public void AddStartingItems()
    {
        AddItem((int)BlockType.Dirt, 64, -1);
        AddItem((int)BlockType.Stone, 64, -1);
        AddItem((int)BlockType.Wood, 64, -1);
        AddItem(Item.woodSword.id, 1, -1);
        AddItem(Item.darkIronPickaxe.id, 1, -1);
        AddItem((int)ItemType.MianBao, 5, -1);
        AddItem(Item.woodHoe.id, 1, -1);
        AddItem(Item.emptyBucket.id, 1, -1);
    }

    /// <summary>
    /// Changes only the total of an id (the caller changes the entry itself).
    /// </summary>
    public void AddItemCount(int id, int count)
    {
        itemCountList[id] += count;
    }

    /// <summary>
    /// Index of the store entry of id, adding an entry with count 0 if there is none.
    /// For id -1 the index of an empty slot.
    /// </summary>
    public int AddItemIndex(int id)
    {
        if (id < 0)
        {
            for (int i = 0; i < itemEntrys.Count; i++)
            {
                if (itemEntrys[i].id < 0)
                {
                    return i;
                }
            }
            itemEntrys.Add(ItemPackageEntry.emptyPackageEntry);
            return itemEntrys.Count - 1;
        }

        for (int i = SHORT_PACKAGE_SIZE; i < itemEntrys.Count; i++)
        {
            if (itemEntrys[i].id == id)
            {
                return i;
            }
        }

        ItemToolProperty toolProperty = Item.GetItemProperty(id) as ItemToolProperty;
        int maxDurability = toolProperty != null ? toolProperty.maxDurability : 0;
        ItemPackageEntry entry = new ItemPackageEntry(id, 0, maxDurability, maxDurability);
        for (int i = SHORT_PACKAGE_SIZE; i < itemEntrys.Count; i++)
        {
            if (itemEntrys[i].id < 0)
            {
                itemEntrys[i] = entry;
                return i;
            }
        }
        itemEntrys.Add(entry);
        return itemEntrys.Count - 1;
    }

    /// <summary>
    /// Purchase callback: restores the durability of the tool in the hotbar slot
    /// UIPlayingItemButtonEvent.currentIndex, giving one back if it was used up.
    /// </summary>
    public void AddItemDurability()
    {
        ItemPackageEntry entry = GetItemPackageEntry(UIPlayingItemButtonEvent.currentIndex);
        if (entry == null)
        {
            return;
        }
        entry.durability = entry.maxDurability;
        if (entry.count == 0)
        {
            entry.count = 1;
            AddItemCount(entry.id, 1);
        }
    }

    /// <summary>
    /// Purchase callback: one more of the item in the hotbar slot UIPlayingItemButtonEvent.currentIndex.
    /// </summary>
    public void AddItemNumber()
    {
        ItemPackageEntry entry = GetItemPackageEntry(UIPlayingItemButtonEvent.currentIndex);
        if (entry == null)
        {
            return;
        }
        if (entry.count == 0)
        {
            entry.durability = entry.maxDurability;
        }
        entry.count++;
        AddItemCount(entry.id, 1);
    }

    public int GetItemCount(int id)
    {
        return itemCountList[id];
    }

    /// <summary>
    /// The entry in a slot, or null for an empty slot or an index out of range.
    /// </summary>
    public ItemPackageEntry GetItemPackageEntry(int index)
    {
        if (index < 0 || index >= itemEntrys.Count || itemEntrys[index].id < 0)
        {
            return null;
        }
        return itemEntrys[index];
    }

    public bool IsItemEnough(int id, int count)
    {
        return GetItemCount(id) >= count;
    }

    /// <summary>
    /// Removes count items of id, from as many of its entries as needed.
    /// </summary>
    public void RemoveItem(int id, int count)
    {
        for (int i = 0; i < itemEntrys.Count && count > 0; i++)
        {
            ItemPackageEntry entry = itemEntrys[i];
            if (entry.id == id && entry.count > 0)
            {
                int removed = Math.Min(count, entry.count);
                RemoveItem(entry, removed);
                count -= removed;
            }
        }
    }

    /// <summary>
    /// Removes count items from an entry. When the entry empties, the hand lets go of it; a tool
    /// stack that is left goes on with a whole tool.
    /// </summary>
    public void RemoveItem(ItemPackageEntry entry, int count)
    {
        if (entry == null || entry.id < 0)
        {
            return;
        }
        int removed = Math.Min(count, entry.count);
        if (removed <= 0)
        {
            return;
        }
        entry.count -= removed;
        RemoveItemCount(entry.id, removed);

        if (entry.count == 0)
        {
            World world = MonoInstance<World>.instance;
            if (world != null && world.handHolder != null)
            {
                world.handHolder.HandleRemoveItem(entry);
            }
        }
        else if (entry.maxDurability > 0 && entry.durability <= 0)
        {
            entry.durability = entry.maxDurability;
        }
    }

    /// <summary>
    /// Changes only the total of an id (the caller changes the entry itself).
    /// </summary>
    public void RemoveItemCount(int id, int count)
    {
        itemCountList[id] = Math.Max(0, itemCountList[id] - count);
    }
}
