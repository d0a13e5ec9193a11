/*
 * Animator state behaviour that, on entering its state, returns the representation's sprite to its
 * regularX local position. There is no opt-out flag; it only skips objects without an
 * ActorRepresentationPhysical.
 */
using UnityEngine;

public class ActorRepresentationPhysicalSpriteRegularPosition : StateMachineBehaviour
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
		if (!ActorRepresentationPhysical(animator))
		{
			return;
		}

		var position = Sprite(animator).transform.localPosition;
		
		// The two-argument Vector3 keeps local y and sets z to 0.
		Sprite(animator).transform.localPosition = new Vector3(Sprite(animator).regularX, position.y);
    }
}
