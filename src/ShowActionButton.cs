/*
 * Shows the action button when Execute runs, if the scene manager and its input are assigned.
 */
using UnityEngine;

public class ShowActionButton : MonoBehaviour, IConversationCompleteBehaviour {

	public SceneManager sceneManager;

	public void Execute () {
		if (sceneManager != null && sceneManager.input != null) {
			sceneManager.input.ShowActionButton();
		}
	}
}
