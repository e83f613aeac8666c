/*
 * Reads the key=value lines of Data/strings.txt into a new dictionary and publishes it as dict
 * only after every line has parsed. On a missing file or a bad line, Initialize logs an error,
 * returns false and leaves dict as it was.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// the game's texts by key, read from Data/strings.txt beside the game's assembly, one key=value a line
/// </summary>
public static class GlobalStringManager
{
    public static Dictionary<string, string> dict;

    public static bool Initialize()
    {
        string path = Path.Combine(Path.GetDirectoryName(typeof(GlobalStringManager).Assembly.Location), "Data", "strings.txt");
        if (!File.Exists(path))
        {
            Debug.LogError("Strings file not found: " + path);
            return false;
        }
        var strings = new Dictionary<string, string>();
        foreach (string line in File.ReadAllLines(path))
        {
            if (line.Trim().Length == 0)
            {
                continue;
            }
            int split = line.IndexOf('=');
            // A line with no '=' or starting with '=' has no key; for example, "=x" gives split 0.
            if (split <= 0)
            {
                Debug.LogError("Bad line in " + path + ": " + line);
                return false;
            }
            // Only the first '=' splits, so "a=b=c" maps a to "b=c"; a repeated key keeps its last
            // value.
            strings[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim();
        }
        dict = strings;
        return true;
    }
}
