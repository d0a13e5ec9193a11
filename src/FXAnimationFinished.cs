/*
 * Destroys the animated object as soon as its animator enters the state that carries this
 * behaviour.
 */
using UnityEngine;
using UnityEngine.Events;

public class FXAnimationFinished : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animator && animator.gameObject)
        {
            Destroy(animator.gameObject);
        }
    }
}
