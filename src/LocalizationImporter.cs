/*
 * Loads string sets into LocalizationManager from XML text assets for one language. Keywords go
 * into the keyword list, and sets from each localization asset go into the dictionary keyed by ID.
 * With the override flag on, translations are then replaced from a CSV table. ReimportStrings
 * clears the manager before loading, and a bound input action reimports at runtime and raises
 * LanguageChanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;
using UnityEngine.Serialization;

public class LocalizationImporter : MonoBehaviour
{
    [SerializeField] private LocalizationManager _localizationManager;
    [SerializeField] public TextAsset LocalizationAssetCSV;
    public List<TextAsset> LocalizationAssets = new List<TextAsset>();

    public TextAsset _keywordAsset;
    
    public static List<string> CSVLanguageCodesToImportFromCSV = new List<string>() { "zh", "zh-tw", "jp", "kr" };

    [Header("Input")]
    [SerializeField, FormerlySerializedAs("_reloadLocalizationInputAction")] private InputActionButton _reimportLocalizationInputAction;

    [SerializeField] private bool _importAndOverrideFromCSV;

    public void Awake()
    {
        _reimportLocalizationInputAction.Performed += OnReimportLocalizationAction;
    }

    /// <summary>
    /// Reimports, then notifies listeners so displayed text refreshes without a language change.
    /// </summary>
    private void OnReimportLocalizationAction(InputActionButton inputAction)
    {
        ReimportStrings();
        _localizationManager.LanguageChanged?.Invoke();
    }

    public void ReimportStrings()
    {
        // Clearing first keeps a repeated import from reporting every ID as a duplicate.
        _localizationManager.Clear();
        ImportLocalizedStringSets(_localizationManager.LanguageCode);
    }
    
    /// <summary>
    /// The CSV override must run last, because it only updates sets and keywords that are already
    /// loaded.
    /// </summary>
    private void ImportLocalizedStringSets(string langCode)
    {
        ImportKeywordStringSets(langCode);

        ImportLocalizationStringSetsFromXML(langCode);

        if (_importAndOverrideFromCSV) OverrideLocalizationStringSetsWithCSV();
    }

    private void ImportKeywordStringSets(string langCode)
    {
        foreach (var item in ImportLocalizationStringSetsFromTextAsset(_keywordAsset, langCode))
        {
            _localizationManager.keywords.Add(item);
        }
    }

    public void ImportLocalizationStringSetsFromXML(string langCode)
    {
        foreach (var localizationAsset in LocalizationAssets)
        {
            foreach (var item in ImportLocalizationStringSetsFromTextAsset(localizationAsset, langCode))
            {
                // The first set read with an ID is kept. Later sets with the same ID, from this
                // asset or another, are logged and dropped.
                if (!_localizationManager.LocalizedStringSets.TryAdd(item.ID, item))
                {
                    Debug.LogError("Too many localization string options for " + item.ID + " in lang " + langCode);
                }
            }
        }
    }

    public void OverrideLocalizationStringSetsWithCSV()
    {
        var lines = LocalizationAssetCSV.text.Split('\n');

        foreach (var line in lines)
        {
            string[] lineParts = line.Split(LocalizationManager.CSV_DELIMITER);

            // A row needs at least 7 parts; the dictionary is checked first, then the keywords.
            // For "greet;note;Hello;a;b;c;d;", part 3 "a" becomes zh and part 6 "d" becomes zh-tw.
            // English in part 2 is left untouched. Short rows, unknown IDs and empty lines log an
            // error instead.
            if (lineParts.Length > 6 && _localizationManager.LocalizedStringSets.ContainsKey(lineParts[0]))
            {
                var localStringSet = _localizationManager.LocalizedStringSets[lineParts[0]];

                //English is index 2
                localStringSet.LocalizedStrings["zh"] = lineParts[3];
                localStringSet.LocalizedStrings["jp"] = lineParts[4];
                localStringSet.LocalizedStrings["kr"] = lineParts[5];
                localStringSet.LocalizedStrings["zh-tw"] = lineParts[6];
            }
            else if (lineParts.Length > 6 &&
                     _localizationManager.keywords.Find(x => x.ID == lineParts[0]) != null)
            {
                var localStringSet = _localizationManager.keywords.Find(x => x.ID == lineParts[0]);
                
                //English is index 2
                localStringSet.LocalizedStrings["zh"] = lineParts[3];
                localStringSet.LocalizedStrings["jp"] = lineParts[4];
                localStringSet.LocalizedStrings["kr"] = lineParts[5];
                localStringSet.LocalizedStrings["zh-tw"] = lineParts[6];
            }
            else
            {
                Debug.LogError("No localized string set or key word with id " + lineParts[0]);
            }
        }
    }

    public void OnDestroy()
    {
        _reimportLocalizationInputAction.Performed -= OnReimportLocalizationAction;
    }

    /// <summary>
    /// Lazy iterator: the stream and reader stay open until enumeration ends. MoveToContent lands
    /// on the root, and the loop's first Read moves past it, so only nested "set" elements become
    /// sets. Each is tagged with the asset name, which the exporter uses.
    /// </summary>
    private IEnumerable<LocalizedStringSet> ImportLocalizationStringSetsFromTextAsset(TextAsset localizationAsset, string langCode)
    {
        using (var assetStream = new MemoryStream(localizationAsset.bytes))
        {
            using (var reader = XmlReader.Create(assetStream))
            {
                reader.MoveToContent();
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element && reader.Name == "set")
                    {
                        var result = new LocalizedStringSet(reader, langCode);
                        result.FileName = localizationAsset.name;
                        yield return result;
                    }
                }
            }
        }
    }
}
