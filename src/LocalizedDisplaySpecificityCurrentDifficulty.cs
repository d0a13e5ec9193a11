/*
 * Adds a $DIFFICULTY$ value holding the localized name of the current difficulty as bold, colored
 * rich text. It refreshes the owning display whenever the DifficultyManager raises
 * DifficultyChanged.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/**
 * Injects the current difficulty name (as set by player)
 */
public class LocalizedDisplaySpecificityCurrentDifficulty : LocalizedDisplaySpecificity
{
    /// <summary>
    /// The name key comes from the current configuration's position in DifficultyConfigurations,
    /// e.g. index 2 gives the key name-difficulty-2.
    /// </summary>
    public override Dictionary<string, string> SpecificDynamicContent => base.SpecificDynamicContent
        .Append(new KeyValuePair<string,string>("$DIFFICULTY$", "<color=#5662F6><b>" + ("name-difficulty-" + BasicManager<DifficultyManager>.instance.DifficultyConfigurations.IndexOf(BasicManager<DifficultyManager>.instance.CurrentDifficultyConfiguration).ToString()).Localize() + "</b></color>"))
        .ToDictionary(pair => pair.Key, pair => pair.Value);

    
    /// <summary>
    /// Subscribes in Awake, so the DifficultyManager instance must already exist when this
    /// component wakes.
    /// </summary>
    public void Awake()
    {
        BasicManager<DifficultyManager>.instance.DifficultyChanged += _localizedDisplay.RefreshDisplayText;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if(BasicManager<DifficultyManager>.IsInstanceValid){
            BasicManager<DifficultyManager>.instance.DifficultyChanged -= _localizedDisplay.RefreshDisplayText;
        }
    }
}
