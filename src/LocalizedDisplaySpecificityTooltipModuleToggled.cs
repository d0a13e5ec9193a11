/*
 * Shows a module's on or off state as text and color: both the localized string id and the text
 * color follow the toggle flag of the module's ability. Start subscribes to the ability's toggled
 * event and calls the handler once, so both match the current state from the beginning. Each later
 * toggle recolors the text and refreshes it.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class LocalizedDisplaySpecificityTooltipModuleToggled : LocalizedDisplaySpecificity, ISubordinateUI
{
    [FormerlySerializedAs("superordinateRepresentation")] [SerializeField]
	private BasicVisual _superordinateRepresentation;

    [SerializeField][FormerlySerializedAs("colorToggledOff")]
    private Color _colorToggledOff;
    [SerializeField][FormerlySerializedAs("colorToggledOn")]
    private Color _colorToggledOn;

	public IRepresentation SuperordinateRepresentation { get { return _superordinateRepresentation as IRepresentation; } }
    public IRepresentable RepresentedObject { get { return SuperordinateRepresentation.RepresentedObject; } }
    public Module Module { get { return RepresentedObject as Module; } }
    /// <summary>
    /// Null when the ability is not a toggle ability; Start, OnDestroy and IsToggledOn's own cast
    /// all dereference it, so this component requires a toggle ability.
    /// </summary>
    public ModuleAbilityWithToggle ModuleAbilityWithToggle { get { return this.Module.ModuleAbility as ModuleAbilityWithToggle; } }

    private const string LocalizedStringSetToggledOff = "toggled-module-off";
    private const string LocalizedStringSetToggledOn = "toggled-module-on";

    public bool IsToggledOn()
    {
        return (this.Module.ModuleAbility as ModuleAbilityWithToggle).IsToggledOn;
    } 

    public override void Start()
    {
        base.Start();

        this.ModuleAbilityWithToggle.toggled.AddListener(OnToggle);
        // This initial call makes the color and text match the current state before any toggle
        // event arrives.
        OnToggle();
    }

    private void OnToggle()
    {
        RefreshColor();
        _localizedDisplay.RefreshDisplayText();     
    }

    public override string SpecificLocalizedStringID 
    { 
        get 
        {
            if (IsToggledOn())
            {
                return LocalizedStringSetToggledOn;
            }
            else
            {
                return LocalizedStringSetToggledOff;
            }
        } 
    }

    protected void RefreshColor()
    {
        if (IsToggledOn()) 
        {
            _localizedDisplay.display.color = _colorToggledOn;
        }
        else 
        {
            _localizedDisplay.display.color = _colorToggledOff;
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        // Skipped when the module is already destroyed, since the ability is reached through the
        // module.
        if (this.Module) 
        {
            this.ModuleAbilityWithToggle.toggled.RemoveListener(OnToggle);
        }
        
    }
}
