/*
 * Reads a space-separated text table in which each line starts with a keyword. "arrow" lines give
 * one arrow level's speed and damage. "dungeon" lines give a boss type name, health, damage and
 * defense ratios, a coin reward and two item lists. Blank lines and lines starting with "#" are
 * skipped. Values collect in local lists, so a missing file, any parse error or a short line
 * returns false with nothing applied.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// reads the game's data tables (Data/initial.txt beside the game's assembly) when the world starts:
/// the bow's arrow levels and the dungeons
/// </summary>
public static class DataReader
{
    public static List<DungeonInfo> dungeons = new List<DungeonInfo>();

    public static bool ReadInitialData()
    {
        string path = Path.Combine(Path.GetDirectoryName(typeof(DataReader).Assembly.Location), "Data", "initial.txt");
        if (!File.Exists(path))
        {
            return false;
        }
        var arrowSpeed = new List<float>();
        var arrowDamage = new List<float>();
        var read = new List<DungeonInfo>();
        try
        {
            foreach (string line in File.ReadAllLines(path))
            {
                string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0 || words[0].StartsWith("#"))
                {
                    continue;
                }
                if (words[0] == "arrow")
                {
                    arrowSpeed.Add(Number(words[1]));
                    arrowDamage.Add(Number(words[2]));
                }
                else if (words[0] == "dungeon")
                {
                    var dungeon = new DungeonInfo();
                    // The name must match an AnimalType member exactly, case included, and its
                    // numeric value is stored.
                    dungeon.monsterID = (int)(AnimalType)Enum.Parse(typeof(AnimalType), words[1]);
                    dungeon.healthRatio = Number(words[2]);
                    dungeon.damageRatio = Number(words[3]);
                    dungeon.defenseRatio = Number(words[4]);
                    dungeon.coinRewards = int.Parse(words[5]);
                    dungeon.consumableItems = Items(words[6]);
                    dungeon.dropoutItems = Items(words[7]);
                    read.Add(dungeon);
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Bad data in " + path + ": " + e.Message);
            return false;
        }
        // Exactly four arrow lines are required; three or five return false, leaving the bow and
        // the old dungeons unchanged.
        if (arrowSpeed.Count != 4)
        {
            return false;
        }
        HoldBowState.InitializeArrow(arrowSpeed.ToArray(), arrowDamage.ToArray());
        dungeons = read;
        return true;
    }

    private static float Number(string word)
    {
        // Invariant culture, so "1.5" reads as one and a half even where the system uses a comma
        // separator.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    // "id:count,id:count", or "-" for none
    private static List<DungeonItem> Items(string list)
    {
        var items = new List<DungeonItem>();
        // "3:2,5:1" gives id 3 count 2 and id 5 count 1; a bad pair throws out to
        // ReadInitialData's catch.
        foreach (string pair in list == "-" ? new string[0] : list.Split(','))
        {
            string[] parts = pair.Split(':');
            items.Add(new DungeonItem { id = int.Parse(parts[0]), count = int.Parse(parts[1]) });
        }
        return items;
    }
}
