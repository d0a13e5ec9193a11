/*
 * Animator state behaviour that plays the glare sound when a state is entered. It plays only if
 * the animator's object has a Basic component that has a sound config, and that config's event
 * list holds a glare entry.
 */
using UnityEngine;
using Codecks;
using System.Linq;

public class UIButtonGlareSound : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animator.GetComponent<Basic>())
        {
            IHasFMODSound iHasFMODSound = animator.GetComponent<Basic>() as IHasFMODSound;
            if (iHasFMODSound != null && iHasFMODSound.SoundConfig.eventList.Any(pair => pair.code == "glare"))
            {
                iHasFMODSound.SoundConfig.Play("glare");
            }
        }
    }
}
