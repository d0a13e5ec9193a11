/*
 * Controls a localized display for the previewed character. It is visible only outside the demo,
 * in Unlocks mode, and once that character is unlocked. Unlike the description display, it
 * overrides no text key and rechecks only visibility when the character, cycle or progression
 * changes. Subscriptions are made in Start and removed in OnDestroy.
 */
using UnityEngine;

public class UnlockScreenNewlyUnlockedCharacterDisplayNew : LocalizedDisplaySpecificity
{
    [SerializeField] private CharacterPreview _preview; 
    private PlayerCharacterConfiguration Character { get { return this._preview.Character; } }

    public override bool IsVisible()
    {
        return BasicManager<ScopeManager>.IsInstanceValid && BasicManager<ScopeManager>.instance.ModuleScope != GameScope.Demo &&
                BasicManager<ScopeManager>.instance.UnlockMode == UnlockMode.Unlocks &&
                this.Character != null && !Character.IsLocked();
    }
    
    public override void Start()
    {
        base.Start();

        this._preview.CharacterChanged += this.OnCharacterChange;
        // ProgressionManager must already exist when Start runs; only OnDestroy checks validity.
        BasicManager<ProgressionManager>.instance.CycleChanged += this._localizedDisplay.RefreshVisibility;
        BasicManager<ProgressionManager>.instance.progressionChanged.AddListener(this._localizedDisplay.RefreshVisibility);
    }

    protected void OnCharacterChange (CharacterConfiguration characterConfiguration)
    {
        // Only visibility depends on the character here, so the text is not refreshed.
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
