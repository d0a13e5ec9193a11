/*
 * Each state update finds the generation display on the animator's object, casts its module to
 * ModuleGeneratorRoll, and writes its generation value into the display, formatted with
 * ToStringCappedAtZero.
 */
using UnityEngine;

namespace Gameplay {
	public class ModuleGenerationDisplayValue : StateMachineBehaviour {

		ModuleGenerationDisplay GenerationDisplay(Animator animator) {
			return animator.GetComponent<ModuleGenerationDisplay>();
		}

		Module Module(Animator animator) {
			return GenerationDisplay(animator).Module;
		}

		ModuleGeneratorRoll GeneratorRoll(Animator animator) {
			return Module(animator) as ModuleGeneratorRoll;
		}



		public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
			animator.GetComponent<BasicDisplay>().display.text = GeneratorRoll(animator).GenerationValue().ToStringCappedAtZero();
		}
	}
}
