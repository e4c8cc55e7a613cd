/*
 * Prepares player progress on Awake. It can wipe progress and sets the unlock-all flag, and on a
 * first run it stores the lowest always-unlocked level as current and the highest as progress.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {
	
	[Tooltip("Resets all player progress for debugging purposes.")]
	public bool debugResetProgress;
	
	[Tooltip("Grants access to all available levels for debugging purposes.")]
	public bool debugUnlockAll;

	[Tooltip("Enter all level ids to unlock here.")]
	public float[] levelsToAlwaysUnlock;
	
	
	#region MONO
	private void Awake ()
	{
		// Debug purposes only
		if (debugResetProgress)
		{
			PlayerProgress.Clear();
		}
		
		PlayerProgress.unlockAllLevels = debugUnlockAll;


		// If no level progress was saved so far, initialize progress system and unlock first level
		if (!PlayerProgress.HasProgress())
		{
			// -1 means no value yet; e.g. {2, 1.1, 3} yields min 1.1 and max 3, while an empty
			// array leaves both at -1.
			float maxLevel = -1f;
			float minLevel = -1f;

			foreach (float levelToUnlock in levelsToAlwaysUnlock) 
			{
				maxLevel = (levelToUnlock > maxLevel) ? levelToUnlock : maxLevel;
				minLevel = (minLevel == -1f || levelToUnlock < minLevel) ? levelToUnlock : minLevel;
			}

			PlayerProgress.SetCurrentLevel(ProgressConverter.ConvertForStorage(minLevel));
			PlayerProgress.SetProgress(ProgressConverter.ConvertForStorage(maxLevel), false);
		}
	}
	#endregion
}
