/*
 * Holds the string sets and keywords loaded for the current language and turns IDs into display
 * text. Setting LanguageCode saves it under the "lang" PlayerPrefs key, reimports all strings
 * through the importer and raises LanguageChanged. Awake does this with the saved code, or "en" if
 * none is saved. GetLocalizedContent applies dynamic-content substitutions and then replaces
 * keyword IDs with keyword text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LocalizationManager : BasicManager<LocalizationManager>
{
    [SerializeField] public LocalizationImporter LocalizationImporter;
    [SerializeField] public LocalizationExporter LocalizationExporter;
    [SerializeField] protected string languageCode;
    public string LanguageCode { 
        get
        {
            return languageCode;
        }
        set
        { 
            // Every assignment saves, reimports and notifies, even if the code is unchanged.
            languageCode = value;
            PlayerPrefs.SetString("lang", value);
            PlayerPrefs.Save();
            LocalizationImporter.ReimportStrings();
            LanguageChanged?.Invoke();
        }
    }

    public LocalizedDisplayFontSet fontSet;

    public const string CSV_DELIMITER = ";";

    public Dictionary<string, LocalizedStringSet> LocalizedStringSets = new Dictionary<string, LocalizedStringSet>();
    
    public List<LocalizedStringSet> keywords = new List<LocalizedStringSet>();
    
    public System.Action LanguageChanged;
    
    public bool TryGetLocalizedStringSet(string id, out LocalizedStringSet localizedStringSet)
    {
        return LocalizedStringSets.TryGetValue(id, out localizedStringSet);
    }

    public override void Awake()
    {
        base.Awake();
        // The import runs here in Awake, so LocalizationImporter must already be assigned.
        LanguageCode = PlayerPrefs.GetString("lang", "en");
    }

    public void Clear()
    {
        LocalizedStringSets.Clear();
        keywords.Clear();
    }

    public static FontScript GetScriptForLanguage(string languageCode)
    {
        // For example, "kr" maps to Korean and "ru" to Cyrillic. "en" and any unlisted code fall
        // back to Latin.
        return languageCode == "jp" ? FontScript.Japanese :
            languageCode == "kr" ? FontScript.Korean :
            languageCode == "zh" ? FontScript.SimplifiedChinese :
            languageCode == "zh-tw" ? FontScript.TraditionalChinese :
            languageCode == "ru" ? FontScript.Cyrillic : FontScript.Latin;
    }

    public string GetLocalizedContent(string id, Dictionary<string, string> dynamicContent = null)
    {
        if (LocalizedStringSets.TryGetValue(id, out LocalizedStringSet set))
        {
            // For example, with dynamicContent {"{n}": "3"}, "Deal {n}" becomes "Deal 3". Each
            // keyword ID found in the result is then replaced, in list order, by that keyword's
            // text.
            var result = set.GetContent(LanguageCode, dynamicContent);

            if (dynamicContent != null)
            {
                foreach (var pair in dynamicContent)
                {
                        result = result.Replace(pair.Key, pair.Value);
                }
            }

            foreach (var keyword in keywords)
            {
                result = result.Replace(keyword.ID, keyword.GetContent(LanguageCode, dynamicContent));
            }
            
            return result;
        }
        else
        {
            // An unknown ID yields a readable message instead of an exception, so the gap shows on
            // screen.
            return "No localization string set for " + id + " in lang " + LanguageCode;
        }
    }

    public string GetLocalizedKeyword(string id)
    {
        // Finding returns null for an unknown ID, so a readable message is returned instead.
        var keyword = keywords.Find(x => x.ID == id);
        if (keyword == null)
        {
            return "No localization keyword for " + id + " in lang " + LanguageCode;
        }
        // Keyword text gets no dynamic content and no keyword substitution.
        var result = keyword.GetContent(LanguageCode);
        
        return result;
    }
}
