/*
 * Writes a new random letter on every state update, so the text flickers.
 */
using UnityEngine;

namespace Gameplay {
	public class ModuleDisplayScramble : StateMachineBehaviour {
		public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
			animator.GetComponent<BasicDisplay>().display.text = ExtensionMethods.RandomLetter().ToString();
		}
	}
}
