/*
 * Colors and shows a module-award icon for the character in a CharacterPreview. Both are
 * recomputed whenever progression changes or the previewed character changes. Subscriptions follow
 * OnEnable and OnDisable, and OnEnable also refreshes at once, so the icon is right before any
 * event fires.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

/// <summary>
/// Module award icon: bright when unlock mode is AllUnlocked or the character is fully unlocked, otherwise
/// dark; shown only when that mode is AllUnlocked or the character has any unlock points.
/// </summary>
public class UnlockScreenSelectorUnlockBarModulesAward : IconSpecificity
{
    [SerializeField, FormerlySerializedAs("selector")] private CharacterPreview _characterPreview;
    public Color colorBright;
    public Color colorDark;
    
    protected bool IsBright => (BasicManager<ScopeManager>.IsInstanceValid && BasicManager<ScopeManager>.instance.UnlockMode == UnlockMode.AllUnlocked) || (this._characterPreview.Character != null && this._characterPreview.Character.ModuleUnlockController.IsFullyUnlocked());
    

    /// <summary>
    /// With no character previewed and unlock mode not AllUnlocked, the icon is hidden and would be
    /// dark. A missing ScopeManager counts as not AllUnlocked.
    /// </summary>
    public override bool IsVisible => (BasicManager<ScopeManager>.IsInstanceValid && BasicManager<ScopeManager>.instance.UnlockMode == UnlockMode.AllUnlocked) || (this._characterPreview.Character != null && this._characterPreview.Character.ModuleUnlockController.TotalUnlockPoints > 0);

    protected void OnEnable()
    {
        // Progression listening is skipped when the manager is absent at enable time. The icon
        // then updates only on character changes until it is re-enabled.
        if ( BasicManager<ProgressionManager>.IsInstanceValid ){
            BasicManager<ProgressionManager>.instance.progressionChanged.AddListener(this.OnProgressionChanged);
        }
        this._characterPreview.CharacterChanged += this.OnCharacterChanged;

        this.OnProgressionChanged();
    }

    private void OnCharacterChanged(PlayerCharacterConfiguration character){
        this.OnProgressionChanged();
    }

    private void OnProgressionChanged(){
        this.RefreshColor();
        // The color is set before visibility, so the icon never appears with the color from the
        // previous character.
        this._icon.RefreshVisibility();
    }

    protected void RefreshColor()
    {
        if ( this.IsBright )
        {
            this._icon.image.color = this.colorBright;
        }
        else
        {
            this._icon.image.color = this.colorDark;
        }
    }

    protected void OnDisable()
    {
        if ( BasicManager<ProgressionManager>.IsInstanceValid ){
            BasicManager<ProgressionManager>.instance.progressionChanged.RemoveListener(this.OnProgressionChanged);
        }
        this._characterPreview.CharacterChanged -= this.OnCharacterChanged;
    }
}
