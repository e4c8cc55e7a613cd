/*
 * Chooses a language, loads its key and value columns from a CSV resource, and answers translation
 * lookups from them. Init runs once: it first tries a language stored in PlayerPrefs, otherwise it
 * picks the device language or the inspector value Sprache. Each language change goes through
 * SetActiveLanguage, which may store the choice in PlayerPrefs, points the lookup lists at the new
 * language and raises LanguageHasChangedEvent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class Localization : MonoBehaviour
{
    #region DELEGATES

    public static event Action<Localization> LanguageHasChangedEvent;

    #endregion

    #region DEFINES

    public enum LanguageEnum
    {
        German,
        French,
        Italian,
        English
    }

    #endregion

    #region FIELDS & PROPERTIES

    /// <summary>
    /// When true, a stored language is reused and a newly chosen one is stored. When false, Sprache
    /// is used and nothing is read from PlayerPrefs.
    /// </summary>
    public bool PreferGlobal = true;
    public string CsvFileName = "Sprachen";
    public string KeyinCsv = "Key";
    public LanguageEnum Sprache = LanguageEnum.English;
    public string ActiveLanguage { get; set; }

    #region PRIVATES

    private ICsvReader _csvReader;
    private ILanguage _activeLanguage;
    private List<string> _keys;
    private List<string> _values;
    private bool initialized;

    #endregion

    #endregion

    private void Start()
    {
        Init();
    }

    public void Init()
    {
        if (initialized) {
            return;
        }

        // Set before the checks below, so a second call returns early even when the stored
        // language was used.
        initialized = true;
        string languageName = string.Empty;

        if (HasGlobalLanguageKey())
        {
            return;
        }

        _csvReader = new CsvReader(CsvFileName, KeyinCsv);
        // languageName must match a header in the CSV, or constructing the Language throws.
        languageName = PreferGlobal ? GetMatchingDeviceLanguage() : Sprache.ToString();

        SetActiveLanguage(new Language(languageName, _csvReader), PreferGlobal);
    }

    public void SetActiveLanguage(ILanguage language, bool isGlobal)
    {
        if (isGlobal)
        {
            SetGlobalLanguageKeys(language.Name, language.CsvReader);
        }

        _activeLanguage = language;
        ActiveLanguage = language.Name;

        Refresh();
    }

    /// <summary>
    /// Each Translate overload needs an active language to be set first. A missing key throws
    /// instead of returning the key.
    /// </summary>
    public void Translate(string keyInFile, ref string variableToTranslate)
    {
        var index = _keys.FindIndex(s => s == keyInFile);
        if (index == -1)
        {
            throw new Exception(string.Format("Language key {0} could not be found in CSV-Translation-File.", keyInFile));
        }

        variableToTranslate = _values[index];
    }

	public string Translate(string keyInFile)
	{
		var index = _keys.FindIndex(s => s == keyInFile);
		if (index == -1)
		{
			throw new Exception(string.Format("Language key {0} could not be found in CSV-Translation-File.", keyInFile));
		}
		
		return _values[index];
	}

    /// <summary>
    /// Collects the values of every row sharing the key, in file order, for keys that repeat in the
    /// CSV.
    /// </summary>
    public void Translate(string keyInFile, ref List<string> listToTranslate)
    {
        var indexes = GetAllIndexes(keyInFile);
        if (indexes.Count == 0)
        {
            throw new Exception(string.Format("Language key {0} could not be found in CSV-Translation-File.", keyInFile));
        }

        listToTranslate = indexes.Select(i => _values[i]).ToList();
    }

    public void DeleteGlobalLanguageKeys()
    {
        PlayerPrefs.DeleteKey("LanguageKey");
        PlayerPrefs.DeleteKey("CsvKey");
        PlayerPrefs.DeleteKey("CsvName");
    }

    #region HELPER METHODS

    /// <summary>
    /// Besides answering, this loads and activates the stored language when all three prefs exist.
    /// It passes false so the same values are not written back. A stored entry that no longer loads
    /// is rethrown with its name.
    /// </summary>
    public bool HasGlobalLanguageKey()
    {
        if (!PreferGlobal)
        {
            return false;
        }

        if (!PlayerPrefs.HasKey("LanguageKey") || !PlayerPrefs.HasKey("CsvKey") || !PlayerPrefs.HasKey("CsvName"))
        {
            return false;
        }

        try
        {
            SetActiveLanguage
                (new Language(PlayerPrefs.GetString("LanguageKey"),
                    new CsvReader(PlayerPrefs.GetString("CsvName"), PlayerPrefs.GetString("CsvKey"))), false);
        }
        catch (Exception e)
        {
            throw new Exception(string.Format("Global language key {0} is not valid! {1}",
                PlayerPrefs.GetString("LanguageKey"), e.Message));
        }

        return true;
    }

    /// <summary>
    /// Example: a device set to French returns French, while a system language with no enum member,
    /// such as Japanese, falls back to German.
    /// </summary>
    public string GetMatchingDeviceLanguage()
    {
        var deviceLanguage = Application.systemLanguage.ToString();
        Debug.Log(string.Format("Device-language: {0}", deviceLanguage));

        var matchingLanguage =
            Enum.GetNames(typeof(LanguageEnum))
                .FirstOrDefault(e => e == deviceLanguage) ?? LanguageEnum.German.ToString();

        Debug.Log(string.Format("Matching language: {0}", matchingLanguage));

        return matchingLanguage;
    }

    #endregion

    #region PRIVATE METHODS

    /// <summary>
    /// Handlers run after the lists are swapped, so a Translate call made from inside the event
    /// already sees the new language.
    /// </summary>
    private void Refresh()
    {
        _keys = _activeLanguage.KeyList;
        _values = _activeLanguage.ValueList;

        OnLanguageHasChanged(this);
    }

    private List<int> GetAllIndexes(string key)
    {
        var indexes = new List<int>();

        for (var i = 0; i < _keys.Count; i++)
        {
            if (_keys[i] == key)
            {
                indexes.Add(i);
            }
        }

        return indexes;
    }

    private void SetGlobalLanguageKeys(string globalLanguageKey, ICsvReader csvReader)
    {
        PlayerPrefs.SetString("LanguageKey", globalLanguageKey);
        PlayerPrefs.SetString("CsvKey", csvReader.Key);
        PlayerPrefs.SetString("CsvName", csvReader.TextAssetName);
    }

    #endregion

    #region EVENTS

    private static void OnLanguageHasChanged(Localization obj)
    {
        // Copying the delegate first keeps the null check and the call on the same list of
        // handlers.
        var handler = LanguageHasChangedEvent;
        if (handler != null) handler(obj);
    }

    #endregion
}
