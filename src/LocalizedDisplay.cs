/*
 * Shows localized text in a TextMeshPro display and switches its font to match the script of the
 * current language. Start fills in a default font set, then subscribes to language changes and
 * applies text and font once. An optional specificity component can take over the key, the
 * visibility, the text itself, and add extra dynamic content.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.Serialization;

using TMPro;

public class LocalizedDisplay : BasicDisplay
{
	public string localizedStringID;
	public LocalizedDisplayFontSet fontSet;

	[SerializeField]
	private Dictionary<string, string> _dynamicContent = new Dictionary<string, string>();
	public Dictionary<string, string> DynamicContent {
		get
		{
			if(_specificity)
			{
				// Base entries are merged with the specificity's entries; ToDictionary throws if
				// both contain the same key.
				return _dynamicContent.Concat(_specificity.SpecificDynamicContent).ToDictionary(pair => pair.Key, pair => pair.Value);
			}
			return _dynamicContent;
		}
	}

	[SerializeField]
	[FormerlySerializedAs("specificity")]
	private LocalizedDisplaySpecificity _specificity;

	public virtual string LocalizedStringSetID()
	{
		if(_specificity)
		{
			return _specificity.SpecificLocalizedStringID;
		}
		return localizedStringID;
	}

    public override bool IsVisible()
    {
        if(_specificity)
		{
			return _specificity.IsVisible();
		}
		return base.IsVisible();
    }

	public override void Start()
	{
		// The default font set is assigned before base.Start, so it is already in place when the
		// first refresh runs.
		if(!fontSet) { fontSet = BasicManager<LocalizationManager>.instance.fontSet; }

		base.Start();
		BasicManager<LocalizationManager>.instance.LanguageChanged += OnLanguageChanged;
		OnLanguageChanged();
	}

	protected void OnLanguageChanged()
	{
		RefreshDisplayText();
		RefreshFont();
	}

	protected virtual string GrabLocalizedString()
	{
		// With a specificity present, the text comes entirely from it, and LocalizedStringSetID
		// and DynamicContent are bypassed here.
		if(_specificity)
		{
			return _specificity.GrabLocalizedString();
		}
		return LocalizedStringSetID().Localize(DynamicContent);
	}

	protected void RefreshFont()
	{
		if(display && fontSet)
		{
			// The font is chosen by the script of the current language code rather than by the
			// language itself.
			display.font = fontSet.GetFontForScript(LocalizationManager.GetScriptForLanguage(BasicManager<LocalizationManager>.instance.LanguageCode));
		}
	}

	public override void RefreshDisplayText()
	{
		if(display)
		{
			display.text = GrabLocalizedString();
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		if(BasicManager<LocalizationManager>.IsInstanceValid)
		{
			BasicManager<LocalizationManager>.instance.LanguageChanged -= OnLanguageChanged;			
		}
	}
}
