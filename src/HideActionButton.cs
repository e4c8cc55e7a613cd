/*
 * Hides the action button on Start if the scene manager and its input are assigned.
 */
using UnityEngine;

public class HideActionButton : MonoBehaviour {

	public SceneManager sceneManager;

	private void Start () {
		if (sceneManager != null && sceneManager.input != null)
		{
			sceneManager.input.HideActionButton();
		}
	}
}
