/*
 * Holds collected key ids in one static list, ignoring duplicates, until Clear is called;
 * SceneManager calls it when disabled. RemoveKey reports whether the id was present.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ItemCache
{
    static List<string> collectedKeys = new List<string>(); 

    public static void AddKey(string key)
    {
        if (!(HasKey(key)))
        {
            collectedKeys.Add(key);
        }
    }

    public static bool HasKey(string id)
    {
        return collectedKeys.Contains(id);
    }

    public static bool RemoveKey(string id)
    {
        if (HasKey(id))
        {
            collectedKeys.Remove(id);
            return true;
        }
        return false;
    }

    public static void Clear()
    {
        collectedKeys.Clear();
    }
}
