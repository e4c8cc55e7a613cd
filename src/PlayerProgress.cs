using UnityEngine;

public static class PlayerProgress
{
    // Player progress in playerprefs
    private const string CURRENT_LEVEL = "CurrentLevel";
    private const string PROGRESS = "Progress";
    public static bool unlockAllLevels = false;

    /// <summary>
    /// Returns whether or not there is saved progress
    /// </summary>
    public static bool HasProgress()
    {
        return GetProgress() > -1;
    }

    /// <summary>
    /// Returns the progress of the player
    /// </summary>
    public static int GetProgress()
    {
        return PlayerPrefs.GetInt(PROGRESS, -1);
    }

    /// <summary>
    /// Sets the progress of the player for the specified level. Will only save if this is further progress than previously
    /// </summary>
    public static void SetProgress(int levelID, bool updateCurrentLevel = true)
    {
        // if we've gotten past this point in the game, save it
        if (levelID > GetProgress())
        {
            PlayerPrefs.SetInt(PROGRESS, levelID);
        }

        // update the current level
        if (updateCurrentLevel)
        {
            SetCurrentLevel(levelID);
        }
    }

    /// <summary>
    /// Returns the current level the player is on. Current level may be different than the player's progress when replaying old levels
    /// </summary>
    public static int GetCurrentLevel()
    {
        return PlayerPrefs.GetInt(CURRENT_LEVEL, -1);
    }

    /// <summary>
    /// Sets the current level without affecting progress
    /// </summary>
    public static void SetCurrentLevel(int levelID)
    {
        PlayerPrefs.SetInt(CURRENT_LEVEL, levelID);
    }

    /// <summary>
    /// Returns whether or not the level is unlocked based on the player's progress
    /// </summary>
    public static bool IsLevelUnlocked(int levelID)
    {
        return GetProgress() >= levelID || unlockAllLevels;
    }

    /// <summary>
    /// Clears all player progress
    /// </summary>
    public static void Clear()
    {
        PlayerPrefs.DeleteKey(CURRENT_LEVEL);
        PlayerPrefs.DeleteKey(PROGRESS);
    }
}
