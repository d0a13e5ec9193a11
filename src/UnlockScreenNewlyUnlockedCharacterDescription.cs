/*
 * Ties a localized description to a CharacterPreview. The text key follows the previewed
 * character, and visibility is rechecked when that character, the progression cycle or progression
 * changes. Start subscribes to the preview and to ProgressionManager. OnDestroy removes the same
 * handlers, the manager ones only while the manager is still valid.
 */
using UnityEngine;

/// <summary>
/// Shows the description of the previewed character only outside the demo, in Unlocks mode, and
/// once that character is unlocked.
/// </summary>
public class UnlockScreenNewlyUnlockedCharacterDescription : LocalizedDisplaySpecificity
{
    [SerializeField] private CharacterPreview _preview; 
    private PlayerCharacterConfiguration Character { get { return this._preview.Character; } }

    public override bool IsVisible()
    {
        return BasicManager<ScopeManager>.IsInstanceValid && BasicManager<ScopeManager>.instance.ModuleScope != GameScope.Demo &&
                BasicManager<ScopeManager>.instance.UnlockMode == UnlockMode.Unlocks &&
                this.Character != null && !Character.IsLocked();
    }

    public override string SpecificLocalizedStringID
    {
        get {
            if ( this.Character != null )
            {
                // The key is "description-" plus the configuration's asset name; with no character
                // the key is empty.
                return "description-" + this.Character.name;
            }
            return "";
        }
    }
    
    public override void Start()
    {
        base.Start();

        this._preview.CharacterChanged += this.OnCharacterChange;
        // ProgressionManager must exist by the time Start runs, because validity is checked only
        // in OnDestroy.
        BasicManager<ProgressionManager>.instance.CycleChanged += this._localizedDisplay.RefreshVisibility;
        BasicManager<ProgressionManager>.instance.progressionChanged.AddListener(this._localizedDisplay.RefreshVisibility);
    }

    protected void OnCharacterChange (CharacterConfiguration characterConfiguration)
    {
        // The text is refreshed before visibility, since a new character changes the key as well
        // as whether the text shows.
        this._localizedDisplay.RefreshDisplayText();
        this._localizedDisplay.RefreshVisibility();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        
        this._preview.CharacterChanged -= this.OnCharacterChange;
        
        if ( BasicManager<ProgressionManager>.IsInstanceValid )
        {
            BasicManager<ProgressionManager>.instance.CycleChanged -= this._localizedDisplay.RefreshVisibility;
            BasicManager<ProgressionManager>.instance.progressionChanged.RemoveListener(this._localizedDisplay.RefreshVisibility);
        }
    }
}
