using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Translates the assigned texts, using their object names as keys, whenever the language changes
/// </summary>
public class Translator : MonoBehaviour
{
    public Text[] translatables;

    void OnEnable()
    {
        Localization.LanguageHasChangedEvent += HandleLanguageChanged;
    }

    void OnDisable()
    {
        Localization.LanguageHasChangedEvent -= HandleLanguageChanged;
    }

    private void HandleLanguageChanged(Localization loc)
    {
        foreach (Text text in translatables)
        {
            text.text = loc.Translate(text.name);
        }
    }
}
