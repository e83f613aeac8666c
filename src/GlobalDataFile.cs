/*
 * Loads and saves the values kept across worlds (coins, gems, auto jump, indicator) as one NBT
 * compound in global.dat under the persistent data path. Init copies the file into GlobalData, and
 * SaveData writes GlobalData back, storing the two flags as the ints 1 or 0.
 */
using System.IO;
using UnityEngine;
using LibNbt.Tags;

/// <summary>
/// the data kept across worlds (coins, gems and the player's options), in its own file in the data folder
/// </summary>
public static class GlobalDataFile
{
    private static string GetPath()
    {
        return Path.Combine(Application.persistentDataPath, "global.dat");
    }

    public static void Init()
    {
        // With no file yet, GlobalData keeps the values it already has.
        if (!File.Exists(GetPath()))
        {
            return;
        }
        NbtFile file = new NbtFile();
        file.LoadFile(GetPath());
        NbtCompound root = file.RootTag;
        GlobalData.coins = root.Get<NbtInt>("coins").Value;
        GlobalData.gems = root.Get<NbtInt>("gems").Value;
        // Any nonzero int reads as true, which matches the 1 or 0 that SaveData writes.
        GlobalData.autoJump = root.Get<NbtInt>("autoJump").Value != 0;
        GlobalData.showIndicator = root.Get<NbtInt>("showIndicator").Value != 0;
    }

    public static void SaveData()
    {
        NbtCompound root = new NbtCompound("global");
        root.Tags.Add(new NbtInt("coins", GlobalData.coins));
        root.Tags.Add(new NbtInt("gems", GlobalData.gems));
        root.Tags.Add(new NbtInt("autoJump", GlobalData.autoJump ? 1 : 0));
        root.Tags.Add(new NbtInt("showIndicator", GlobalData.showIndicator ? 1 : 0));
        new NbtFile(root).SaveFile(GetPath());
    }
}
