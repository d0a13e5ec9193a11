/*
 * Maps writing scripts to TextMeshPro fonts; a language code is first turned into its script and
 * then looked up.
 */
using System.Collections.Generic;

using UnityEngine;

using TMPro;

public class LocalizedDisplayFontSet : MonoBehaviour
{
	public TMP_FontAsset GetFontForLanguage(string languageCode)
	{
		return GetFontForScript(LocalizationManager.GetScriptForLanguage(languageCode));
	}

	public TMP_FontAsset GetFontForScript(FontScript script)
	{
		// Returns the font of the first entry whose script matches.
		return fontSets.Find(x => x.script == script).font;
	}

	[SerializeField]
	public List<FontSet> fontSets = new List<FontSet>();
}
