using System.Collections.Generic;

/*
 * To be used within LocalizedDisplay
 * Regulates whether the LocalizedDisplay is visible based on a list of language codes
 */
public class LocalizedDisplaySpecificityAutomaticLocalization : LocalizedDisplaySpecificity
{
    // will be hid for all languages given
    private readonly List<string> _stringsToHide = new(){ "en", "de", "zh", "ru", "es", "jp", "kr", "zh-tw"};

    /// <summary>
    /// Visible only for languages not in the list, so it targets automatically translated
    /// languages.
    /// </summary>
    public override bool IsVisible()
    {
        return !_stringsToHide.Contains(BasicManager<LocalizationManager>.instance.LanguageCode);
    }

    public override void Start()
    {
        base.Start();
        // Visibility is rechecked when the language changes.
        if (BasicManager<LocalizationManager>.IsInstanceValid)
        {
            BasicManager<LocalizationManager>.instance.LanguageChanged += _localizedDisplay.RefreshVisibility;
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (BasicManager<LocalizationManager>.IsInstanceValid)
        {
            BasicManager<LocalizationManager>.instance.LanguageChanged -= _localizedDisplay.RefreshVisibility;
        }
    }
}
