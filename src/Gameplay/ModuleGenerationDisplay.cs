/*
 * Feeds a generator module's display animator with charge, roll bonus, modification bonus, acted,
 * status, wiring and destroyed values whenever the module or its rack changes. Start subscribes
 * ExchangeValuesWithAnimator to module events and to the current rack's composition event.
 * OnRackChange moves that rack subscription when the module is placed elsewhere, and OnDestroy
 * detaches everything, checking for null along the way.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Serialization;

namespace Gameplay {
	public class ModuleGenerationDisplay : BasicDisplay, ISubordinateUI, IHasAnimator {
		[FormerlySerializedAs("superordinateRepresentation")]
		[SerializeField] private BasicVisual _superordinateRepresentation;
		[SerializeField] private Animator animator;
		public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
		public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;
		public Module Module => RepresentedObject as Module;
		/// <summary>
		/// Null if the module is not a ModuleGeneratorRoll; ExchangeValuesWithAnimator calls
		/// RollBonus on it, so this display needs a generator module.
		/// </summary>
		public ModuleGeneratorRoll Generator => Module as ModuleGeneratorRoll;
		public Animator Animator => animator;
		
		

		public override void Start() {
			base.Start();
			Module.ChargeConfig.ChargeValueChanged += ExchangeValuesWithAnimator;
			Module.ModuleAbility.sequencingStatusChanged.AddListener(ExchangeValuesWithAnimator);
			Module.modificationConfig.ModificationChanged.AddListener(ExchangeValuesWithAnimator);
			Module.StatusEffectBucket.statusChanged.AddListener(ExchangeValuesWithAnimator);
			Module.SocketPlacement.ChangedRack.AddListener(OnRackChange);
			// The composition listener is only added if the module already sits in a rack; racks
			// joined later are handled by OnRackChange.
			if (Module.SocketPlacement.Rack) Module.SocketPlacement.Rack.moduleCompositionChanged.AddListener(ExchangeValuesWithAnimator);
			Module.ModuleWiring.wiringChanged.AddListener(ExchangeValuesWithAnimator);
			Module.ModuleDurability.durabilityChanged.AddListener(ExchangeValuesWithAnimator);
			Animator.keepAnimatorStateOnDisable = true;
			ExchangeValuesWithAnimator();
		}

		/// <summary>
		/// Detaches from the old rack before attaching to the new one, so a moved module listens to
		/// only one rack; a null side is skipped.
		/// </summary>
		public void OnRackChange(ModuleRack oldRack, ModuleRack newRack) {
			// ReferenceEquals bypasses Unity's overloaded null check, so a rack that is destroyed
			// but still referenced still has its listener removed.
			if (!ReferenceEquals(oldRack, null)) {
				oldRack.moduleCompositionChanged.RemoveListener(ExchangeValuesWithAnimator);
			}
			if (!ReferenceEquals(newRack, null)) {
				newRack.moduleCompositionChanged.AddListener(ExchangeValuesWithAnimator);
			}
			ExchangeValuesWithAnimator();
		}


		public void ExchangeValuesWithAnimator() {
			// Here disabled checks only the cooldown and out-of-order statuses, looked up by
			// identifier; destruction is reported separately through isDestroyed.
			Animator.SetBool("moduleDisabled", Module.StatusEffectBucket.HasStatusEffect("status-modulecooldown") || Module.StatusEffectBucket.HasStatusEffect("status-moduleoutoforder"));
			Animator.SetInteger("charge", Module.ChargeConfig.CurrentChargeValue);
			Animator.SetInteger("rollBonus", Generator.RollBonus());
			Animator.SetInteger("modificationBonus", Module.modificationConfig.ModificationBonus());
			Animator.SetBool("hasActed", Module.ModuleAbility.HasFinishedActingThisTurn);
			Animator.SetBool("afflictedByStatus", Module.StatusEffectBucket.IsAffected != 0);
			Animator.SetBool("hasJackThatIsNotWiredThrough", Module.ModuleWiring.HasJackThatIsNotWiredThrough());
			Animator.SetBool("isDestroyed", Module.ModuleDurability.IsDestroyed);
		}

		public override void OnDestroy() {
			base.OnDestroy();
			// Null-conditional access guards each part during teardown, and the rack listener is
			// removed from whichever rack the module is in at that moment.
			if (Module) {
				this.Module.ChargeConfig.ChargeValueChanged -= ExchangeValuesWithAnimator;
				this.Module?.ModuleAbility?.sequencingStatusChanged.RemoveListener(ExchangeValuesWithAnimator);
				if (this.Module.SocketPlacement) {
					this.Module.SocketPlacement.Rack?.moduleCompositionChanged.RemoveListener(ExchangeValuesWithAnimator);
					this.Module.SocketPlacement.ChangedRack.RemoveListener(OnRackChange);
					this.Module.ModuleWiring.wiringChanged.RemoveListener(ExchangeValuesWithAnimator);
				}
				
				this.Module?.modificationConfig?.ModificationChanged.RemoveListener(ExchangeValuesWithAnimator);
				this.Module?.StatusEffectBucket?.statusChanged.RemoveListener(ExchangeValuesWithAnimator);
				this.Module?.ModuleDurability?.durabilityChanged.RemoveListener(ExchangeValuesWithAnimator);
			}
		}
	}
}
