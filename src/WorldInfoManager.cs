/*
 * Keeps the world list in memory, loaded lazily from worlds.dat in Application.persistentDataPath
 * and written back whole as an NBT compound that holds a "worlds" list of id/name compounds.
 * GetCurWorldInfo loads the file on first use or when the data folder has changed, then looks the
 * id up. SaveWorldData writes worldInfos as it stands without loading it, so a GetCurWorldInfo
 * call must come first.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using LibNbt.Tags;

/// <summary>
/// the list of saved worlds, in a file in the data folder
/// </summary>
public static class WorldInfoManager
{
    // read from the file on first use
    private static List<WorldInfo> worldInfos;
    private static string loadedPath;

    private static string GetPath()
    {
        return Path.Combine(Application.persistentDataPath, "worlds.dat");
    }

    // null when there is no world with that id; a world whose folder exists joins the list
    public static WorldInfo GetCurWorldInfo(int worldID)
    {
        // A changed persistentDataPath discards the cached list and reads the new folder's file.
        if (worldInfos == null || loadedPath != GetPath())
        {
            LoadWorldData();
        }
        for (int i = 0; i < worldInfos.Count; i++)
        {
            if (worldInfos[i].worldID == worldID)
            {
                return worldInfos[i];
            }
        }
        if (!Directory.Exists(SaveHelper.GetWorldFolder(Application.persistentDataPath, worldID)))
        {
            return null;
        }
        // The new entry has an empty name and stays in the list, so the next SaveWorldData records
        // it.
        WorldInfo info = new WorldInfo(worldID, "");
        worldInfos.Add(info);
        return info;
    }

    public static void SaveWorldData()
    {
        NbtList list = new NbtList("worlds", null, NbtTagType.TAG_Compound);
        for (int i = 0; i < worldInfos.Count; i++)
        {
            NbtCompound item = new NbtCompound();
            item.Tags.Add(new NbtInt("id", worldInfos[i].worldID));
            item.Tags.Add(new NbtString("name", worldInfos[i].name.ToString()));
            list.Tags.Add(item);
        }
        NbtCompound root = new NbtCompound("worlds");
        root.Tags.Add(list);
        new NbtFile(root).SaveFile(GetPath());
    }

    private static void LoadWorldData()
    {
        // The list is reset before the file check, so with no file it stays empty rather than
        // null.
        worldInfos = new List<WorldInfo>();
        loadedPath = GetPath();
        if (!File.Exists(loadedPath))
        {
            return;
        }
        NbtFile file = new NbtFile();
        file.LoadFile(loadedPath);
        NbtList list = file.RootTag.Get<NbtList>("worlds");
        for (int i = 0; i < list.Tags.Count; i++)
        {
            NbtCompound item = list.Get<NbtCompound>(i);
            worldInfos.Add(new WorldInfo(item.Get<NbtInt>("id").Value, item.Get<NbtString>("name").Value));
        }
    }
}
