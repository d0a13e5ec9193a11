/*
 * Immediately switches off the toggle on a module's ability when the sequence's target is a Module
 * whose ability supports toggling. No condition or delay is consulted, and it yields once.
 */
using System.Collections;

public class AnimationCommandToggledModuleUntoggle : AnimationCommand
{
    public override IEnumerator Execute(BasicSequence sequence)
    {
        if(GetReference(sequence) is Module module && module.ModuleAbility is ModuleAbilityWithToggle)
        {
            (module.ModuleAbility as ModuleAbilityWithToggle).IsToggledOn = false;
        }

        yield return null;
    }
}
