/*
 * Reads and writes a world's saves as NBT files in the world's folder: world.dat for the seed,
 * time, spawn, base camp and indicators; player.dat for the main package with the player's state;
 * one file per sub-package; and tiles.dat for converter and portal positions. Init must run first,
 * then CreateWorldFolder, which sets the folder every later Save and Load combines with. Loading
 * returns early without touching the game when the file is absent or the world is the tutorial, so
 * fresh state keeps its defaults. Each Load method reads the tag names its Save counterpart
 * writes, so the two must change together.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using LibNbt.Tags;

/// <summary>
/// saves and loads a world: its data, the player with each package, and the tile entities.
/// Each is a gzip NBT file in the world folder; a world without them (a new one) loads nothing and keeps its defaults.
/// </summary>
public static class SaveHelper
{
    /// <summary>
    /// The first six entries of a package are the hotbar; they are saved as item ids only, and the
    /// rest are saved as full store entries.
    /// </summary>
    private const int SHORT_PACKAGE_SIZE = 6;

    /// <summary>
    /// Set by Init; CreateWorldFolder reads it.
    /// </summary>
    private static string dataPath;
    /// <summary>
    /// Null until CreateWorldFolder runs; Path.Combine throws ArgumentNullException on null, so
    /// Save and Load need that call first.
    /// </summary>
    private static string worldPath;

    public static void Init()
    {
        dataPath = Application.persistentDataPath;
    }

    /// <summary>
    /// the folder of a world under the data folder; its chunks are in "chunks" inside it
    /// </summary>
    public static string GetWorldFolder(string dataPath, int worldID)
    {
        // For example, dataPath "/data" and worldID 3 give "/data/world3", with the platform's
        // path separator.
        return Path.Combine(dataPath, "world" + worldID);
    }

    public static void CreateWorldFolder(int worldID)
    {
        worldPath = GetWorldFolder(dataPath, worldID);
        // CreateDirectory also creates the missing world folder above "chunks" and does nothing
        // when both already exist.
        Directory.CreateDirectory(Path.Combine(worldPath, "chunks"));
    }

    /// <summary>
    /// the tutorial is the same small world every time
    /// </summary>
    public const int TUTORIAL_SEED = 5;

    public static void LoadWorldData(World world)
    {
        // The tutorial reads nothing, so time, spawn and base camp keep their defaults.
        if (world.isTutorial)
        {
            GlobalData.seed = TUTORIAL_SEED;
            return;
        }
        // Null for a new world, which then keeps its current seed and defaults.
        NbtCompound root = Load("world.dat");
        if (root == null)
        {
            return;
        }
        // before LCG and the generators are seeded, so the terrain comes back the same
        GlobalData.seed = root.Get<NbtInt>("seed").Value;
        world.timeTicks = root.Get<NbtInt>("time").Value;
        world.worldPlayerSpawnPosition = GetVector(root, "spawn");
        // Stored as the int 0 or 1, because the file holds no boolean tag.
        world.isBaseCampGenerated = root.Get<NbtInt>("baseCamp").Value != 0;
        // the green indicator moves the spawn position too
        MonoInstance<IndicatorManager>.instance.SetNbtList(root.Get<NbtList>("indicator"));
    }

    public static void SaveWorldData(World world)
    {
        // The root's name is never checked on load; Load returns whatever root compound the file
        // has.
        NbtCompound root = new NbtCompound("world");
        root.Tags.Add(new NbtInt("seed", GlobalData.seed));
        root.Tags.Add(new NbtInt("time", world.timeTicks));
        // Written as three floats named "spawnx", "spawny" and "spawnz", which GetVector reads
        // back.
        AddVector(root, "spawn", world.worldPlayerSpawnPosition);
        root.Tags.Add(new NbtInt("baseCamp", world.isBaseCampGenerated ? 1 : 0));
        // The list keeps the name GetNbtList gives it, and LoadWorldData looks it up as
        // "indicator".
        root.Tags.Add(MonoInstance<IndicatorManager>.instance.GetNbtList());
        Save("world.dat", root);
    }

    /// <summary>
    /// the main package and the player: where the player stands (World.playerSpawnPosition, absolute), health, food,
    /// skills, and the mount ridden, which World.InitPlayerPos mounts again
    /// </summary>
    public static void LoadPlayerData(EntityPlayer player, ItemPackage package)
    {
        // LoadPackage fills the package and hands back the same root, so the player fields below
        // come from the same file.
        NbtCompound root = LoadPackage("player.dat", package);
        if (root == null)
        {
            // a new player
            package.AddStartingItems();
            return;
        }
        MonoInstance<World>.instance.playerSpawnPosition = GetVector(root, "pos");
        player.health = root.Get<NbtFloat>("health").Value;
        player.hungerMgr.foodLevel = root.Get<NbtInt>("food").Value;
        player.hungerMgr.saturationLevel = root.Get<NbtFloat>("saturation").Value;
        player.skillMgr.SetNbtData(root.Get<NbtCompound>("skills"));
        player.isRiding = root.Get<NbtInt>("riding").Value != 0;
        if (player.isRiding)
        {
            NbtCompound mount = root.Get<NbtCompound>("mount");
            // The as cast gives null when the created entity is not an EntityLiving.
            player.ridingEntity = MonoInstance<AnimalCreator>.instance.CreateFromNbt(mount) as EntityLiving;
        }
    }

    /// <summary>
    /// Each sub-package has its own file with only its item lists, and a missing file leaves that
    /// package as it is, with no starting items.
    /// </summary>
    public static void LoadPlayerData(EntityPlayer player, FurnaturePackage package)
    {
        LoadPackage("furniture.dat", package);
    }

    public static void LoadPlayerData(EntityPlayer player, FlowerPackage package)
    {
        LoadPackage("flower.dat", package);
    }

    public static void LoadPlayerData(EntityPlayer player, ToolPackage package)
    {
        LoadPackage("tool.dat", package);
    }

    public static void LoadPlayerData(EntityPlayer player, FoodPackage package)
    {
        LoadPackage("food.dat", package);
    }

    public static void SavePlayerData(EntityPlayer player, ItemPackage package)
    {
        NbtCompound root = GetPackageCompound(package);
        // The player's pos is relative to centerAxis; adding it stores an absolute position, which
        // is why loading puts it into playerSpawnPosition.
        AddVector(root, "pos", player.pos + MonoInstance<World>.instance.centerAxis);
        root.Tags.Add(new NbtFloat("health", player.health));
        root.Tags.Add(new NbtInt("food", player.hungerMgr.foodLevel));
        root.Tags.Add(new NbtFloat("saturation", player.hungerMgr.saturationLevel));
        root.Tags.Add(player.skillMgr.GetNbtData());
        // the mount is saved with the player, not in its chunk (ChunkProvider leaves it out)
        NbtCompound mount = player.isRiding && player.ridingEntity != null ? player.ridingEntity.GetNbtData() : null;
        root.Tags.Add(new NbtInt("riding", mount != null ? 1 : 0));
        if (mount != null)
        {
            // GetNbtData's own name is replaced so LoadPlayerData finds this compound under
            // "mount".
            mount.Name = "mount";
            root.Tags.Add(mount);
        }
        Save("player.dat", root);
    }

    public static void SavePlayerData(EntityPlayer player, FurnaturePackage package)
    {
        Save("furniture.dat", GetPackageCompound(package));
    }

    public static void SavePlayerData(EntityPlayer player, FlowerPackage package)
    {
        Save("flower.dat", GetPackageCompound(package));
    }

    public static void SavePlayerData(EntityPlayer player, ToolPackage package)
    {
        Save("tool.dat", GetPackageCompound(package));
    }

    public static void SavePlayerData(EntityPlayer player, FoodPackage package)
    {
        Save("food.dat", GetPackageCompound(package));
    }

    /// <summary>
    /// the furnaces and ovens converting now and the portals of the world (world block positions)
    /// </summary>
    public static void LoadTileEntities(ItemConverterController converters, PortalController portals)
    {
        // Null for a new world or the tutorial, leaving both controllers untouched.
        NbtCompound root = Load("tiles.dat");
        if (root == null)
        {
            return;
        }
        NbtList list = root.Get<NbtList>("converters");
        // SaveTileEntities takes the same lock, so adding here and enumerating there never
        // overlap.
        lock (converters.processingConverters)
        {
            for (int i = 0; i < list.Tags.Count; i++)
            {
                // These positions are added to the collection as it stands, while the portals
                // below are cleared first.
                converters.processingConverters.Add(GetPosition(list.Get<NbtCompound>(i)));
            }
        }
        portals.portals.Clear();
        list = root.Get<NbtList>("portals");
        for (int i = 0; i < list.Tags.Count; i++)
        {
            portals.portals.Add(GetPosition(list.Get<NbtCompound>(i)));
        }
    }

    public static void SaveTileEntities(ItemConverterController converters, PortalController portals)
    {
        NbtCompound root = new NbtCompound("tiles");
        lock (converters.processingConverters)
        {
            // The lock is held for the whole enumeration, so no writer using the same lock changes
            // the collection mid-loop.
            root.Tags.Add(GetPositionList("converters", converters.processingConverters));
        }
        root.Tags.Add(GetPositionList("portals", portals.portals));
        Save("tiles.dat", root);
    }

    private static Vector3i GetPosition(NbtCompound item)
    {
        // Reads the "x", "y" and "z" ints that GetPositionList writes.
        return new Vector3i(item.Get<NbtInt>("x").Value, item.Get<NbtInt>("y").Value, item.Get<NbtInt>("z").Value);
    }

    private static NbtList GetPositionList(string name, IEnumerable<Vector3i> positions)
    {
        // Each item is an unnamed compound, because list members carry no names.
        NbtList list = new NbtList(name, null, NbtTagType.TAG_Compound);
        foreach (Vector3i position in positions)
        {
            NbtCompound item = new NbtCompound();
            item.Tags.Add(new NbtInt("x", position.x));
            item.Tags.Add(new NbtInt("y", position.y));
            item.Tags.Add(new NbtInt("z", position.z));
            list.Tags.Add(item);
        }
        return list;
    }

    // the store entries (index 6 on) in full, the hotbar as the item ids it shows
    private static NbtCompound GetPackageCompound(ItemPackage package)
    {
        // For example, 10 entries give a hotbar of the ids at indices 0 to 5 and four entry
        // compounds for indices 6 to 9; fewer than six entries give a shorter hotbar and no
        // entries.
        NbtCompound root = new NbtCompound("player");
        NbtList hotbar = new NbtList("hotbar", null, NbtTagType.TAG_Int);
        NbtList entries = new NbtList("entries", null, NbtTagType.TAG_Compound);
        for (int i = 0; i < package.itemEntrys.Count; i++)
        {
            ItemPackageEntry entry = package.itemEntrys[i];
            if (i < SHORT_PACKAGE_SIZE)
            {
                hotbar.Tags.Add(new NbtInt(null, entry.id));
            }
            else
            {
                NbtCompound item = new NbtCompound();
                item.Tags.Add(new NbtInt("id", entry.id));
                item.Tags.Add(new NbtInt("count", entry.count));
                item.Tags.Add(new NbtInt("durability", entry.durability));
                item.Tags.Add(new NbtInt("maxDurability", entry.maxDurability));
                entries.Tags.Add(item);
            }
        }
        root.Tags.Add(hotbar);
        root.Tags.Add(entries);
        return root;
    }

    // fills the package from its file; each hotbar slot shows the store entry of its id, as ItemPackage keeps it
    private static NbtCompound LoadPackage(string fileName, ItemPackage package)
    {
        // A null root leaves the package untouched; the caller decides what a missing file means.
        NbtCompound root = Load(fileName);
        if (root == null)
        {
            return null;
        }
        NbtList hotbar = root.Get<NbtList>("hotbar");
        NbtList entries = root.Get<NbtList>("entries");
        package.itemEntrys.Clear();
        // The item counts are zeroed and rebuilt below from the loaded entries.
        System.Array.Clear(package.itemCountList, 0, package.itemCountList.Length);
        // Six empty placeholders put the first store entry back at index 6, where it was saved
        // from.
        for (int i = 0; i < SHORT_PACKAGE_SIZE; i++)
        {
            package.itemEntrys.Add(ItemPackageEntry.emptyPackageEntry);
        }
        for (int i = 0; i < entries.Tags.Count; i++)
        {
            NbtCompound item = entries.Get<NbtCompound>(i);
            int id = item.Get<NbtInt>("id").Value;
            // A negative id gets an empty placeholder, so later entries keep their saved indices;
            // it adds nothing to the counts.
            if (id < 0)
            {
                package.itemEntrys.Add(ItemPackageEntry.emptyPackageEntry);
                continue;
            }
            ItemPackageEntry entry = new ItemPackageEntry(id, item.Get<NbtInt>("count").Value,
                item.Get<NbtInt>("durability").Value, item.Get<NbtInt>("maxDurability").Value);
            package.itemEntrys.Add(entry);
            package.itemCountList[id] += entry.count;
            // Every hotbar slot whose saved id matches gets this entry. When several store entries
            // share an id, the last one read wins, and slots with no match stay empty.
            for (int j = 0; j < SHORT_PACKAGE_SIZE; j++)
            {
                if (hotbar.Get<NbtInt>(j).Value == id)
                {
                    package.itemEntrys[j] = entry;
                }
            }
        }
        return root;
    }

    private static void AddVector(NbtCompound compound, string name, Vector3 v)
    {
        // The name is a prefix: "pos" gives "posx", "posy" and "posz".
        compound.Tags.Add(new NbtFloat(name + "x", v.x));
        compound.Tags.Add(new NbtFloat(name + "y", v.y));
        compound.Tags.Add(new NbtFloat(name + "z", v.z));
    }

    private static Vector3 GetVector(NbtCompound compound, string name)
    {
        return new Vector3(compound.Get<NbtFloat>(name + "x").Value, compound.Get<NbtFloat>(name + "y").Value,
            compound.Get<NbtFloat>(name + "z").Value);
    }

    private static void Save(string fileName, NbtCompound root)
    {
        new NbtFile(root).SaveFile(Path.Combine(worldPath, fileName));
    }

    // null when the world has no such file yet, and in the tutorial, which plays with nothing saved
    private static NbtCompound Load(string fileName)
    {
        string path = Path.Combine(worldPath, fileName);
        // The tutorial is checked first, so it loads nothing even if files exist in its folder.
        if (MonoInstance<World>.instance.isTutorial || !File.Exists(path))
        {
            return null;
        }
        NbtFile file = new NbtFile();
        file.LoadFile(path);
        return file.RootTag;
    }
}
