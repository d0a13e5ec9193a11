/*
 * Shows the name of the character unlocked by the current progression cycle. It is visible only
 * while that cycle exists and its CurrentScore is still 0. Start hooks progressionChanged to
 * RefreshVisibility and CycleChanged to RefreshDisplayText. OnDestroy removes both only if the
 * ProgressionManager instance is still valid.
 */
using UnityEngine;

public class LocalizedDisplaySpecificityNewlyUnlockedCharacterName : LocalizedDisplaySpecificity
{
    public override bool IsVisible() => BasicManager<ProgressionManager>.instance.CurrentCycle && BasicManager<ProgressionManager>.instance.CurrentCycle.CurrentScore == 0;

    public override void Start()
    {
        base.Start();
        BasicManager<ProgressionManager>.instance.progressionChanged.AddListener(_localizedDisplay.RefreshVisibility);
        BasicManager<ProgressionManager>.instance.CycleChanged += _localizedDisplay.RefreshDisplayText;
    }

    public override string SpecificLocalizedStringID
    {
        get
        {
            // The key is name- followed by the cycle's newlyUnlockedCharacter. With no current
            // cycle, the key is empty.
            return BasicManager<ProgressionManager>.instance.CurrentCycle
                ? "name-" + BasicManager<ProgressionManager>.instance.CurrentCycle.CycleData.newlyUnlockedCharacter
                : "";
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (BasicManager<ProgressionManager>.IsInstanceValid)
        {
            BasicManager<ProgressionManager>.instance.progressionChanged.RemoveListener(_localizedDisplay.RefreshVisibility);
            BasicManager<ProgressionManager>.instance.CycleChanged -= _localizedDisplay.RefreshDisplayText;
        }
    }
}
