/*
 * Animator state behaviour that starts the owning ActRider's "rattle" FMOD event on entering its
 * state and stops it on leaving; the ActRider must share the animator's GameObject.
 */
using FMOD.Studio;
using UnityEngine;

public class ActRiderUnchainingSound : StateMachineBehaviour
{
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.GetComponent<ActRider>().SoundConfig.GetFMODEvent("rattle").Play();
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.GetComponent<ActRider>().SoundConfig.GetFMODEvent("rattle").Stop();
	}
}
