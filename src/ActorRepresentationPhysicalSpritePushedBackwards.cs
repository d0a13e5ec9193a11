/*
 * Animator state behaviour that, on entering its state, moves the representation's sprite to its
 * pushedBackwardsX local position. It does nothing when the animator's object has no
 * ActorRepresentationPhysical or has cannotBePushedBackwards set.
 */
using UnityEngine;

public class ActorRepresentationPhysicalSpritePushedBackwards : StateMachineBehaviour
{
    public ActorRepresentationPhysical ActorRepresentationPhysical(Animator animator)
    {
        return animator.GetComponent<ActorRepresentationPhysical>();
    }

    public ActorRepresentationPhysicalSprite Sprite(Animator animator)
    {
        return ActorRepresentationPhysical(animator).sprite;
    }

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
		if (!ActorRepresentationPhysical(animator) || ActorRepresentationPhysical(animator).cannotBePushedBackwards)
		{
			return;
		}
		
		var position = Sprite(animator).transform.localPosition;
		
		// The two-argument Vector3 keeps the current local y but sets z to 0.
		Sprite(animator).transform.localPosition = new Vector3(Sprite(animator).pushedBackwardsX, position.y);

    }
}
