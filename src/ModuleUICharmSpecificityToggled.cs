/*
 * Shows the charm while the module's ability is toggled on and refreshes on each toggle; the
 * ability must be a ModuleAbilityWithToggle, or AbilityWithToggle is null and these calls throw.
 */
using UnityEngine;

public class ModuleUICharmSpecificityToggled : ModuleUICharmSpecificity
{
    public ModuleAbilityWithToggle AbilityWithToggle => Module.ModuleAbility as ModuleAbilityWithToggle;

    public override bool IsVisible()
    {
        return AbilityWithToggle.IsToggledOn;
    }

    public override void Start()
    {
        base.Start();

        AbilityWithToggle.toggled.AddListener(Charm.RefreshVisibility);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        AbilityWithToggle.toggled.RemoveListener(Charm.RefreshVisibility);
    }
}
