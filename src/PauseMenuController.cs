/*
 * Slides a pause menu in and out through the Animator bool "ShowMenu" and fades a separate
 * overlay. It also raises static pause and resume events for the rest of the game. ShowMenu and
 * HideMenu return early when the bool already matches, so repeated taps raise each event only once
 * per change. Hiding fades the overlay and deactivates it after the fade-out clip's length. The
 * other actions play the button sound and pass scene loading to SceneLoader.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(AudioSource))]
public class PauseMenuController : MonoBehaviour {

	public SceneLoader sceneLoader;
	public UISoundManager soundManager;

	[Space(8)]
	public GameObject pauseButton;

	[Space(8)]
	public AudioClip menuSlideIn;
	public AudioClip menuSlideOut;

	public GameObject overlay;
	public Animator overlayAnim;
	public AnimationClip PauseOverlayFadeOut;

	private Animator anim;
	private AudioSource source;

	// game wide pause/resume events
	public static event System.Action GamePauseEvent;
	public static event System.Action GameResumeEvent;

	void Awake() {
		anim = GetComponent<Animator>();
		source = GetComponent<AudioSource>();

		if (pauseButton == null) {
			Debug.LogWarning("No Pause Button set in "+ name);
		}

		if (menuSlideIn == null) {
			Debug.LogWarning("No menuSlideIn audio clip found on "+ name);
		}
		if (menuSlideOut == null) {
			Debug.LogWarning("No menuSlideOut audio clip found on "+ name);
		}

		if (overlay == null){
			Debug.LogWarning("Overlay not set on "+ name);
		}
		if (overlayAnim == null){
			Debug.LogWarning("Overlay Animator not set on "+ name);
		}
		if (PauseOverlayFadeOut == null)  {
			Debug.LogWarning("Pause Overlay Fade Out Animation not set on "+ name);
		}

		if (sceneLoader == null) {
			Debug.LogError("Scene Loader not set on "+ name);
		}
		if (anim == null) {
			Debug.LogError("No animator found on "+ name);
		}
		if (source == null) {
			Debug.LogError("No audio source found on "+ name);
		}
	}

	void Start() {
		// The overlay starts hidden and only ShowMenu turns it on.
		overlay.SetActive(false);
	}

	#region Actions
	public void ShowMenu() {

		// The Animator bool is the only record of whether the menu is open.
		if (anim.GetBool("ShowMenu")) {
			return;
		}

		PlayButtonSound();

		source.PlayOneShot(menuSlideIn);
		anim.SetBool("ShowMenu", true);

		// Copying the event to a local before the null check means a handler unsubscribing in
		// between cannot cause a null call.
		var pauseEvent = GamePauseEvent;
		if (pauseEvent != null) {
			pauseEvent();
		}

		// A hide shortly before leaves DisableOverlay pending, which would turn the overlay off again.
		StopAllCoroutines();
		overlay.SetActive(true);
		overlayAnim.SetBool("FadeIn", true);
	}

	public void HideMenu() {
		if (!anim.GetBool("ShowMenu")) {
			return;
		}

		PlayButtonSound();
		source.PlayOneShot(menuSlideOut);
		
		anim.SetBool("ShowMenu", false);

		var resumeEvent = GameResumeEvent;
		if (resumeEvent != null) {
			resumeEvent();
		}

		overlayAnim.SetBool("FadeIn", false);
		StartCoroutine(DisableOverlay());
	}

	IEnumerator DisableOverlay() {
		// Waiting the full fade-out clip length deactivates the overlay only after it has finished
		// fading.
		yield return new WaitForSeconds(PauseOverlayFadeOut.length);
		overlay.SetActive(false);
	}

	public void ShowPauseButton(bool show) {
		pauseButton.SetActive(show);
	}

	public void RestartLevel() {
		PlayButtonSound();
		// Reloads whichever scene is currently loaded, found by its name.
		sceneLoader.LoadLevel(Application.loadedLevelName, 0f);
	}

	public void ReturnToMap() {
		PlayButtonSound();
		sceneLoader.LoadMap();
	}

	public void ReturnToMainMenu() {
		PlayButtonSound();
		sceneLoader.LoadMainMenu();
	}
	#endregion

	#region Sounds
	private void PlayButtonSound() {
		if (soundManager != null) { 
			soundManager.PlayButtonSound();
		}
	}

	private void PlaySlideSound(AudioClip clip) {
		if (source != null && clip != null) { 
			source.PlayOneShot(clip);
		}
	}
	#endregion

}
