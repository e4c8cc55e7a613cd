/*
 * Connects the main menu buttons to scene loading, resetting progress and switching language, and
 * keeps two kinds of button state in step. Awake greys out the continue button when no saved
 * progress exists. Each click handler plays the shared button sound before it acts. The language
 * buttons build a Language from the "Translation" CSV and apply it globally. The static change
 * event then marks the matching button as selected, but only while this menu is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuController : MonoBehaviour {

	public SceneLoader sceneLoader;
	public UISoundManager soundManager;
	public Localization localization;

	[Space(8)]
	public Button continueButton;
	public Button[] languageButtons;

	void Awake() {
		SetContinueButtonEnabled(PlayerProgress.HasProgress());

		if (sceneLoader == null) {
			Debug.LogError("SceneLoader not set in MainMenuController instance of "+ name);
		}
	}

	public void StartNewGame() {
		PlayButtonSound();
		// Progress is cleared before the intro loads, so the new game cannot pick up an earlier
		// save.
		PlayerProgress.Clear();
		sceneLoader.LoadIntroVideo();
	}

	public void ContinueGame() {
		PlayButtonSound();
		sceneLoader.LoadMap();
	}

	public void ShowCredits() {
		PlayButtonSound();
		sceneLoader.LoadCredits();
	}

	//
	// Change Language
	// 
	public void SetGerman() {
		SetLanguage(Localization.LanguageEnum.German);
	}

	public void SetFrench() {
		SetLanguage(Localization.LanguageEnum.French);
	}

	public void SetEnglish() {
		SetLanguage(Localization.LanguageEnum.English);
	}

	private void SetLanguage(Localization.LanguageEnum lang) {
		PlayButtonSound();
		// Each switch reads the CSV again instead of reusing a language that was already loaded.
		var csvReader = new CsvReader("Translation", "Key");
		var language = new Language(lang.ToString(), csvReader);
		localization.SetActiveLanguage(language, isGlobal:true);
	}


	private void PlayButtonSound() {
		if (soundManager != null) { 
			soundManager.PlayButtonSound();
		}
	}

	private void SetContinueButtonEnabled(bool enabled) {
		if (continueButton != null) {
			// The optional "Disabled" child is an overlay shown while the button is off, since
			// turning off Button.enabled stops clicks but leaves the button drawn as usual.
			var disabledOverlay = continueButton.transform.FindChild("Disabled");
			if (disabledOverlay != null) {
				disabledOverlay.gameObject.SetActive(!enabled);
			}

			continueButton.enabled = enabled;
		}
	}

	#region Language button clicked state
	void OnEnable() {
		// Subscribing only while enabled keeps the static event from calling into a disabled or
		// destroyed menu.
		Localization.LanguageHasChangedEvent += HandleLanguageChanged;
	}
	void OnDisable() {
		Localization.LanguageHasChangedEvent -= HandleLanguageChanged;
	}
	void HandleLanguageChanged(Localization loc) {
		foreach (Button languageButton in languageButtons) {
			var selectedState = languageButton.transform.FindChild("Selected");
			if (selectedState != null) {
				// Buttons are matched by GameObject name, so each must be named exactly as the
				// text of loc.ActiveLanguage, for example "German".
				bool isSelected = languageButton.name == loc.ActiveLanguage.ToString();
				selectedState.gameObject.SetActive(isSelected);
			}
		}
	}
	#endregion
}
