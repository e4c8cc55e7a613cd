/*
 * Handles taps on the level map: tapping a level element plays the selection sound and loads that
 * level's scene, while ReturnToMenu loads the main menu. OnDestroy stops and removes the cached
 * AudioSource.
 */
using UnityEngine;

public class InputDownBehaviour : MonoBehaviour, IInputDownBehaviour {

	public SceneLoader sceneLoader;
	public UISoundManager soundManager;

	[Space(8f)]
	public AudioClip selectionSound;
	private AudioSource source;
	
	private void Awake ()
	{
		source = GetComponent<AudioSource>();

		if (sceneLoader == null) {
			Debug.LogError("Failed to access sceneLoader in InputDownHandler on " + name);
		}
	}
	
	public void HandleInputDown (Collider2D target)
	{
		// Targets without a LevelMapElement are ignored.
		LevelMapElement levelElement = target.gameObject.GetComponent<LevelMapElement>();
		
		if (levelElement != null) {
			float currentLevel = ProgressConverter.GetEntryParcours(levelElement.EntryParcours);
			
			if (sceneLoader)
			{
				if (source != null && selectionSound != null)
				{
					source.PlayOneShot(selectionSound);
				}
				// The scene name is P followed by the value from GetEntryParcours, and the sound
				// starts just before loading begins.
				sceneLoader.LoadLevel(string.Format("P{0}", currentLevel), 0);
			}
		}
	}
	
	public void ReturnToMenu ()
	{
		if (soundManager != null) {
			soundManager.PlayButtonSound();
		}
		sceneLoader.LoadMainMenu();
	}


	private void OnDestroy() {
		selectionSound = null;

		if (source != null) {
			source.Stop();
			source.clip = null;
			Destroy(source);
			source = null;
		}
	}
}
