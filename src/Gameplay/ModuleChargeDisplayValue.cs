/*
 * An animator state behaviour that writes a module's current charge as text into the display on
 * every update while its state is active.
 */
using UnityEngine;

namespace Gameplay {
	public class ModuleChargeDisplayValue : StateMachineBehaviour {

		/// <summary>
		/// Tries the charge, split and generation displays in that order and uses the first one
		/// found. With DisplayAbsoluteValue set, a charge of -3 reads "3". If the object has none
		/// of the three, the text is "n/a".
		/// </summary>
		public string GetValueString(Animator animator) {
			if (animator.GetComponent<ModuleChargeDisplay>()) {
				ModuleChargeDisplay chargeDisplay = animator.GetComponent<ModuleChargeDisplay>();
				if (chargeDisplay.DisplayAbsoluteValue) return Mathf.Abs(chargeDisplay.Module.ChargeConfig.CurrentChargeValue).ToString();
				else return chargeDisplay.Module.ChargeConfig.CurrentChargeValue.ToString();

			}
			if (animator.GetComponent<ModuleSplitDisplay>()) {
				return animator.GetComponent<ModuleSplitDisplay>().Module.ChargeConfig.CurrentChargeValue.ToString();
			}
			if (animator.GetComponent<ModuleGenerationDisplay>()) {
				return animator.GetComponent<ModuleGenerationDisplay>().Module.ChargeConfig.CurrentChargeValue.ToString();
			}
			return "n/a";
		}

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {

		}

		public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
			animator.GetComponent<BasicDisplay>().display.text = GetValueString(animator);
		}
	}
}
