/*
 * Rotates through a serialized list of advice string IDs, one step per read of
 * SpecificLocalizedStringID, keeping the position in PlayerPrefs so the rotation continues across
 * sessions. $ADVICENO$ injects the stored index plus one. The owning LocalizedDisplay is enabled
 * and refreshed only while a LocalizationManager exists; otherwise it is disabled and its text
 * cleared.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/*
 * Advices are shown sequentially
 * The index of the currently last seen advice is stored via PlayerPrefs
 */
public class LocalizedDisplaySpecificityAdviceText : LocalizedDisplaySpecificity
{
    public const string AdviceIndexPlayerPrefsKey = "AdviceIndex";

    [SerializeField]
    private List<string> _adviceBits = new();

    public override Dictionary<string, string> SpecificDynamicContent => base.SpecificDynamicContent
        .Append(new KeyValuePair<string, string>("$ADVICENO$", (this.AdviceIndex + 1).ToString()))
        .ToDictionary(pair => pair.Key, pair => pair.Value);

    private int MaxAdviceIndex => _adviceBits.Count - 1;
    private int AdviceIndex
    {
        get
        {
            // The stored value is clamped into the list's range, e.g. a stored 7 with five advices
            // reads as 4.
            return Mathf.Clamp(PlayerPrefs.GetInt(AdviceIndexPlayerPrefsKey, 0), 0, this.MaxAdviceIndex);
        }
        set
        {
            PlayerPrefs.SetInt(AdviceIndexPlayerPrefsKey, value);
        }
    }

    private void OnEnable()
    {
        if (BasicManager<LocalizationManager>.IsInstanceValid)
        {
            _localizedDisplay.enabled = true;
            _localizedDisplay.RefreshDisplayText();
        }
        else
        {
            _localizedDisplay.enabled = false;
            _localizedDisplay.display.text = string.Empty;
        }
    }

    /// <summary>
    /// Visible only while a LocalizationManager instance exists, matching the enable logic above.
    /// </summary>
    public override bool IsVisible()
    {
        return BasicManager<LocalizationManager>.IsInstanceValid;
    }

    public override string SpecificLocalizedStringID
    {
        get
        {
            // Reading the ID is not side-effect free: each read advances the stored index and
            // wraps to 0 after the last entry, so with three advices successive reads return
            // entries 0, 1, 2, 0.
            string toReturn = _adviceBits[this.AdviceIndex];

            if(this.AdviceIndex < this.MaxAdviceIndex)
            {
                this.AdviceIndex++;
            }
            else
            {
                this.AdviceIndex = 0;
            }

            return toReturn;
        }
    }
}
