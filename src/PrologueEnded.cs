/*
 * Animator state hook that starts the Prologue's End on entering its state; End ignores repeat
 * calls.
 */
using UnityEngine;

public class PrologueEnded : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animator && animator.GetComponent<Prologue>())
        {
            BasicManager<Game>.instance.StartCoroutine(animator.GetComponent<Prologue>().End());
        }
    }
}
