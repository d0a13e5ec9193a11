/*
 * Drives a module's charge readout through an Animator. Whenever a relevant game or module event
 * fires, ExchangeValuesWithAnimator copies the module's current state into animator parameters,
 * and the animator's states and their attached behaviours decide what the text shows. Start
 * subscribes that one refresh method to sequence, battle-turn, charge, modification, wiring,
 * status, durability and rack events, keeps animator state across disabling, and pushes a first
 * snapshot. OnDestroy removes the same subscriptions, first checking that each manager and the
 * module still exist. The module is reached through the serialized visual's represented object, so
 * that visual has to be assigned before Start dereferences Module.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.Serialization;

namespace Gameplay {
	public class ModuleChargeDisplay : BasicDisplay, ISubordinateUI, IHasAnimator {
		[FormerlySerializedAs("superordinateRepresentation")] [SerializeField] private BasicVisual _superordinateRepresentation;
		[FormerlySerializedAs("alwaysShowCharge")] [SerializeField] private bool _alwaysShowCharge = false;
		[FormerlySerializedAs("showAbsoluteValue")] public bool DisplayAbsoluteValue;
		[SerializeField] private Animator animator;
		[SerializeField] private StatusEffectConfig _statusEffectCooldown;
		[SerializeField] private StatusEffectConfig _statusEffectOutOfOrder;
		[SerializeField] private StatusEffectConfig _statusEffectCracked;
		/// <summary>
		/// Null when the assigned visual does not implement IRepresentation, and then reading
		/// RepresentedObject throws.
		/// </summary>
		public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
		public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;
		/// <summary>
		/// Null when the represented object is not a Module; every refresh dereferences it, so this
		/// display only fits module visuals.
		/// </summary>
		public Module Module => RepresentedObject as Module;
		public Animator Animator => animator;

		/// <summary>
		/// True when the ability is scheduled for this turn or the module is waiting for a target
		/// choice, so both cases set the same animator flag.
		/// </summary>
		public bool WillBeFired => Module.ModuleAbility.WillBeFiredThisTurn() || this.Module.IsQueryingForTarget();

		/// <summary>
		/// False for any owner that is not an ICombatant, so the flag can only be set while a
		/// combatant owner's turn is in progress.
		/// </summary>
		public bool IsOwnerOnTheGo
		{
			get
			{
				if (this.Module.Owner() is ICombatant owner)
				{
					return owner.TurnSystem.IsOnTheGo;
				}

				return false;
			}
		}

		/// <summary>
		/// Disabled means carrying the configured cooldown or out-of-order status, or being
		/// destroyed; cracked is reported separately through isCracked.
		/// </summary>
		public bool IsModuleDisabled => Module.StatusEffectBucket.HasStatusEffect(_statusEffectCooldown)
		                                || Module.StatusEffectBucket.HasStatusEffect(_statusEffectOutOfOrder)
		                                || Module.ModuleDurability.IsDestroyed;

		public override void Start() {
			base.Start();
			// Every subscription calls the same parameterless refresh, so any one of these events
			// rebuilds the whole parameter set rather than a single value.
			BasicManager<SequenceQueue>.instance.SequenceChanged.AddListener(ExchangeValuesWithAnimator);
			BasicManager<SequenceQueue>.instance.AbilityQueryChanged.AddListener(ExchangeValuesWithAnimator);
			BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(ExchangeValuesWithAnimator);
			Module.ChargeConfig.ChargeValueChanged += ExchangeValuesWithAnimator;
			Module.ChargeConfig.ChargeInflictionChanged.AddListener(ExchangeValuesWithAnimator);
			Module.ModuleAbility.sequencingStatusChanged.AddListener(ExchangeValuesWithAnimator);
			Module.modificationConfig.ModificationChanged.AddListener(ExchangeValuesWithAnimator);
			Module.ModuleWiring.wiringChanged.AddListener(ExchangeValuesWithAnimator);
			Module.StatusEffectBucket.statusChanged.AddListener(ExchangeValuesWithAnimator);
			Module.ModuleDurability.durabilityChanged.AddListener(ExchangeValuesWithAnimator);
			// ChangedRack passes the former and new racks, so it goes through an adapter that
			// ignores them.
			Module.SocketPlacement.ChangedRack.AddListener(OnModuleRackChange);
			// Keeps the current animator state when the object is disabled, so re-enabling does
			// not restart the state machine.
			Animator.keepAnimatorStateOnDisable = true;
			// Initial push so the animator shows correct values before any event fires.
			ExchangeValuesWithAnimator();
		}
		
		private void OnModuleRackChange(ModuleRack formerRack, ModuleRack newRack)
		{
			ExchangeValuesWithAnimator();
		}

		/// <summary>
		/// Recomputes every parameter on each call, so redundant calls do no harm; the animator
		/// controller reads these exact names, so a renamed parameter here must be renamed there
		/// too.
		/// </summary>
		public void ExchangeValuesWithAnimator() {
			Animator.SetBool("moduleDisabled", IsModuleDisabled);
			// True whenever a battle sequence exists, no matter whose turn it is.
			Animator.SetBool("inBattle", BasicManager<BattleManager>.instance.CurrentBattleSequence != null);
			Animator.SetBool("ownerOnTheGo", IsOwnerOnTheGo);
			Animator.SetInteger("chargeValue", Module.ChargeConfig.CurrentChargeValue);
			Animator.SetInteger("totalModificationValue", Module.modificationConfig.TotalModification);
			Animator.SetBool("alwaysShowCharge", _alwaysShowCharge);
			Animator.SetBool("willBeFired", WillBeFired);
			Animator.SetBool("isModifying", Module.modificationConfig.IsModifying);
			// IsAffected is only tested for nonzero, so any active status sets the flag.
			Animator.SetBool("afflictedByStatus", Module.StatusEffectBucket.IsAffected != 0);
			Animator.SetBool("hasJackThatIsNotWiredThrough", Module.ModuleWiring.HasJackThatIsNotWiredThrough());
			Animator.SetBool("isDestroyed", Module.ModuleDurability.IsDestroyed);
			Animator.SetBool("isCracked", Module.StatusEffectBucket.HasStatusEffect(_statusEffectCracked));
		}

		public override void OnDestroy() {
			base.OnDestroy();
			// A manager may no longer be valid when this object is destroyed, so each removal is
			// guarded by its validity check.
			if (BasicManager<SequenceQueue>.IsInstanceValid) {
				BasicManager<SequenceQueue>.instance.SequenceChanged.RemoveListener(ExchangeValuesWithAnimator);
				BasicManager<SequenceQueue>.instance.AbilityQueryChanged.RemoveListener(ExchangeValuesWithAnimator);
			}
			if (BasicManager<BattleManager>.IsInstanceValid) {
				BasicManager<BattleManager>.instance.CurrentTurnChanged.RemoveListener(ExchangeValuesWithAnimator);
			}
			// Relies on Unity's object truthiness, so a destroyed module skips the detach
			// entirely.
			if (Module) {
				this.Module.ChargeConfig.ChargeValueChanged -= ExchangeValuesWithAnimator;
				this.Module.ChargeConfig.ChargeInflictionChanged.RemoveListener(ExchangeValuesWithAnimator);
				this.Module.ModuleAbility.sequencingStatusChanged.RemoveListener(ExchangeValuesWithAnimator);
				this.Module.modificationConfig.ModificationChanged.RemoveListener(ExchangeValuesWithAnimator);
				this.Module.ModuleWiring.wiringChanged.RemoveListener(ExchangeValuesWithAnimator);
				this.Module.StatusEffectBucket.statusChanged.RemoveListener(ExchangeValuesWithAnimator);
				this.Module.ModuleDurability.durabilityChanged.RemoveListener(ExchangeValuesWithAnimator);
				this.Module.SocketPlacement.ChangedRack.RemoveListener(OnModuleRackChange);
			}

		}
	}
	
	
}
