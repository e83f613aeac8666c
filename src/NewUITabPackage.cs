/*
 * Fills the inventory tab from the five packages of the game scene's package screen, and reuses
 * its entry objects from one call to the next. In each package, only the slots past the first six
 * are walked, and a null package is skipped. Empty slots (a negative id or a count of zero) are
 * skipped, and every other slot fills the next entry in order. Entries left over from an earlier,
 * longer fill are hidden, and so is the prefab.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// the inventory tab of the package screen: an entry (icon, count, durability) for each item the screen's packages hold
/// </summary>
public class NewUITabPackage : NewUITabBase
{
    private const int SHORT_PACKAGE_SIZE = 6;

    // copied for each item
    public NewUIItemPackageEntry entryPrefab;

    public List<NewUIItemPackageEntry> entries = new List<NewUIItemPackageEntry>();

    public override void InstanceItems()
    {
        NewUIPackage ui = MonoInstance<GameSceneController>.instance.uiPackage;
        ItemPackage[] packages = { ui.itemPackage, ui.flowerPackage, ui.furnaturePackage, ui.toolPackage, ui.foodPackage };
        int count = 0;
        foreach (ItemPackage package in packages)
        {
            // the store (after the hotbar) holds each item once; the hotbar repeats its entries
            for (int i = SHORT_PACKAGE_SIZE; package != null && i < package.itemEntrys.Count; i++)
            {
                ItemPackageEntry item = package.itemEntrys[i];
                if (item.id < 0 || item.count <= 0)
                {
                    continue;
                }
                // count is never above entries.Count, so a new entry is made only when every
                // existing one is already in use: with 4 entries and 6 items, the 5th and 6th are
                // instantiated.
                if (count == entries.Count)
                {
                    NewUIItemPackageEntry entry = (NewUIItemPackageEntry)Instantiate(entryPrefab);
                    entry.transform.parent = transform;
                    entries.Add(entry);
                }
                SetEntry(entries[count++], item);
            }
        }
        // With 6 entries and 2 items this time, entries 3 to 6 hide but stay in the list for the
        // next fill.
        for (int i = count; i < entries.Count; i++)
        {
            entries[i].Hide();
        }
        entryPrefab.Hide();
    }

    private static void SetEntry(NewUIItemPackageEntry entry, ItemPackageEntry item)
    {
        entry.Show();
        entry.txtNum.text = item.count.ToString();
        entry.imgBt.spriteName = MonoInstance<UIItemIconFactory>.instance.spriteNames[item.id];
        // The bar shows only for an item that has durability and has worn: a tool at 30 of 60
        // shows a half bar, while a new one or an item with maxDurability 0 shows none, and 0 is
        // never divided by.
        if (item.maxDurability > 0 && item.maxDurability != item.durability)
        {
            entry.durabilityBar.Show();
            entry.durabilityBar.SetDurability((float)item.durability / item.maxDurability);
        }
        else
        {
            entry.durabilityBar.Hide();
        }
    }
}
