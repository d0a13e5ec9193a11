/*
 * Shows two random letters for as long as the animator stays in this state.
 */
using UnityEngine;

namespace Gameplay {
	public class ModuleDisplayBreak : StateMachineBehaviour {

		public string stringOnBlow;


		/// <summary>
		/// The letters are picked once per state entry, so the text stays the same until the state
		/// is entered again.
		/// </summary>
		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
			stringOnBlow = ExtensionMethods.RandomLetter() + "" + ExtensionMethods.RandomLetter();
		}

		public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
			animator.GetComponent<BasicDisplay>().display.text = stringOnBlow;                                          
		}
	}
}
