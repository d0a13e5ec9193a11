/*
 * Animator state behaviour that, on every update of its state, writes the module's signed total
 * into the BasicDisplay text. It takes the module from a ModuleModificationDisplay, or else a
 * ModuleSplitDisplay, on the animator's object; with neither present, it does nothing.
 */
using UnityEngine;

public class ModuleModificationDisplayValue : StateMachineBehaviour
{
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animator.GetComponent<ModuleModificationDisplay>())
            animator.GetComponent<BasicDisplay>().display.text =
                animator.GetComponent<ModuleModificationDisplay>().Module.modificationConfig.TotalModification.SignedString();
        else
        {
            if (animator.GetComponent<ModuleSplitDisplay>())
                animator.GetComponent<BasicDisplay>().display.text =
                    animator.GetComponent<ModuleSplitDisplay>().Module.modificationConfig.TotalModification.SignedString();
        }
    }
}
