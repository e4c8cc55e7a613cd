/*
 * On Start, shows this level element and its linked objects only if stored progress unlocks its
 * level.
 */
using UnityEngine;

public class LevelMapElement : MonoBehaviour {

	public GameObject[] objectsToUnlock;

	public float EntryParcours = 1.1f;

	private void Start () {
		bool unlocked = PlayerProgress.IsLevelUnlocked(ProgressConverter.ConvertForStorage(EntryParcours));

		gameObject.SetActive(unlocked);

		for (int i=0, l=objectsToUnlock.Length; i<l; i++) {
			GameObject go = objectsToUnlock[i];
			// Null entries are skipped.
			if (go != null) {
				go.SetActive(unlocked);
			}
		}
	}
}
