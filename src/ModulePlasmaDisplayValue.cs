/*
 * Animator state behaviour that writes the current plasma count into the BasicDisplay text on
 * every update of its state, using 2 when there is no economy manager; entering the state does
 * nothing.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class ModulePlasmaDisplayValue : StateMachineBehaviour
{
    private int PlasmaValue
    {
        get { return BasicManager<EconomyManager>.IsInstanceValid ? BasicManager<EconomyManager>.instance.Plasma : 2; }
    }

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<BasicDisplay>().display.text =
            PlasmaValue.ToString();
    }
}
