/*
 * Decides whether a module shows a warning charm: IsVisible is true if any of seven predicted
 * problems holds, such as a collector that will lose charge. Most of the checks also require
 * IsReadyToFire, meaning the owner's turn is in progress and the module has not begun acting.
 * Start hooks Charm.RefreshVisibility to battle, turn, wiring, charge, status, plasma, sequencing
 * and toggle events, so the charm is re-evaluated whenever one of these inputs changes. Rack
 * events are moved as the module changes racks, and OnDestroy removes all of the hooks.
 */
using System.Linq;
using UnityEngine;

namespace Gameplay
{
    public class ModuleUICharmSpecificityWarning : ModuleUICharmSpecificity
    {
        /// <summary>
        /// These types, statuses and the purpose are assigned in the inspector and compared by
        /// reference; an unassigned threat type makes IsThreat false.
        /// </summary>
        [SerializeField] private ModuleType _moduleTypeCollector;
        [SerializeField] private StatusEffectConfig _statusEffectCrust;
        [SerializeField] private StatusEffectConfig _statusEffectFire;
        [SerializeField] private StatusEffectConfig _statusEffectPlasmaCombustion;
        [SerializeField] private StatusEffectConfig _statusEffectPollution;
        [SerializeField] private StatusEffectConfig _statusEffectSelfEncrusting;
        [SerializeField] private StatusEffectConfig _statusEffectVolatility;
        [SerializeField] private Purpose _purposePlasmaGeneration;
        [SerializeField] private ModuleType _moduleTypeThreat;

        public override bool IsVisible()
        {
            return CollectorDoesNotTriggerFromBackpack()
                   || CollectorWillLoseCharge()
                   || IsFireImpending()
                   || IsPollutionImpending()
                   || WillNotHaveEnoughPlasmaForCombustion()
                   || IsSelfEncrustationImpending()
                   || IsRemovalByVolatilityImpending();
        }
        
        /// <summary>
        /// False unless the owner is a combatant whose turn is in progress, and false again once
        /// the ability has begun acting.
        /// </summary>
        private bool IsReadyToFire()
        {
            if (Module && Module.Owner() is ICombatant combatant && combatant.TurnSystem.IsOnTheGo)
            {
                return !Module.ModuleAbility.HasBegunActingThisTurn;
            }

            return false;
        }
        
        
        /// <summary>
        /// True for a collector that sits in a rack owned by a Backpack, whatever the turn state.
        /// </summary>
        private bool CollectorDoesNotTriggerFromBackpack()
        {
            return Module.Configuration.HasPrimaryOrAdditionalType(_moduleTypeCollector)
                   && Module.SocketPlacement.Rack && Module.Owner() is Backpack;
        }

        /// <summary>
        /// Needs a positive charge, an active owner turn and an ability not scheduled to fire. For
        /// example, a collector holding 2 charge that is not queued warns until it begins acting,
        /// while a collector at 0 never warns.
        /// </summary>
        private bool CollectorWillLoseCharge()
        {
            if (Module.Configuration.HasPrimaryOrAdditionalType(_moduleTypeCollector)
                && Module.ChargeConfig.CurrentChargeValue > 0
                && Module.Owner() is ICombatant combatant && combatant.TurnSystem.IsOnTheGo
                && !Module.ModuleAbility.WillBeFiredThisTurn())
            {
                return !Module.ModuleAbility.HasBegunActingThisTurn;
            }

            return false;
        }

        /// <summary>
        /// Fire warns only when the module is not wired for any action, the opposite wiring
        /// condition from the pollution, plasma and self-encrusting checks.
        /// </summary>
        private bool IsFireImpending()
        {
            return IsReadyToFire() 
                   && !Module.ModuleWiring.IsSufficientlyWiredForAnyAction()
                   && Module.StatusEffectBucket.HasStatusEffect(_statusEffectFire);
        }

        /// <summary>
        /// For a wired module, crust suppresses this warning and the plasma and self-encrusting
        /// warnings too.
        /// </summary>
        private bool IsPollutionImpending()
        {
            return IsReadyToFire()
                   && Module.ModuleWiring.IsSufficientlyWiredForAnyAction()
                   && Module.StatusEffectBucket.HasStatusEffect(_statusEffectPollution)
                   && !Module.StatusEffectBucket.HasStatusEffect(_statusEffectCrust);
        }

        /// <summary>
        /// Warns only when the shared plasma is exactly 0 and no properly wired module on the same
        /// rack has the plasma-generation purpose; one such module on the rack clears the warning.
        /// </summary>
        private bool WillNotHaveEnoughPlasmaForCombustion()
        {
            return IsReadyToFire()
                   && Module.ModuleWiring.IsSufficientlyWiredForAnyAction()
                   && Module.StatusEffectBucket.HasStatusEffect(_statusEffectPlasmaCombustion)
                   && !Module.StatusEffectBucket.HasStatusEffect(_statusEffectCrust)
                   && BasicManager<EconomyManager>.instance.Plasma == 0
                   && !PlasmaSourceOnSameRack();
        }

        /// <summary>
        /// Uses IsSufficientlyWiredForProperActivation, a different test from the any-action check
        /// used elsewhere, so a generator that fails it does not count.
        /// </summary>
        private bool PlasmaSourceOnSameRack()
        {
            return Module.SocketPlacement.Rack.Modules
                .Where(x => x.ModuleWiring.IsSufficientlyWiredForProperActivation()).Any(x => x.HasPurpose(_purposePlasmaGeneration));
        }

        public bool IsSelfEncrustationImpending()
        {
            return IsReadyToFire()
                   && Module.ModuleWiring.IsSufficientlyWiredForAnyAction()
                   && Module.StatusEffectBucket.HasStatusEffect(_statusEffectSelfEncrusting)
                   && !Module.StatusEffectBucket.HasStatusEffect(_statusEffectCrust);
        }

        /// <summary>
        /// Warns for a non-threat module that is either unwired or crusted. For example, a wired
        /// volatile module without crust shows nothing, and adding crust turns the warning on.
        /// </summary>
        private bool IsRemovalByVolatilityImpending()
        {
            return IsReadyToFire()
                   && Module.StatusEffectBucket.HasStatusEffect(_statusEffectVolatility)
                   && !IsThreat
                   && (!Module.ModuleWiring.IsSufficientlyWiredForAnyAction()
                       || Module.StatusEffectBucket.HasStatusEffect(_statusEffectCrust));
        }

        /// <summary>
        /// Module is checked with Unity truthiness first, so a destroyed module or an unassigned
        /// threat type both give false.
        /// </summary>
        private bool IsThreat => Module && _moduleTypeThreat != null && Module.Configuration.HasPrimaryOrAdditionalType(_moduleTypeThreat);

        public override void Start()
        {
            base.Start();
            // Each hook triggers Charm.RefreshVisibility without arguments, so a change to any
            // watched input re-evaluates the charm.
            BasicManager<BattleManager>.instance.BattleChanged.AddListener(Charm.RefreshVisibility);
            BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(Charm.RefreshVisibility);
            Module.ModuleWiring.wiringChanged.AddListener(Charm.RefreshVisibility);
            Module.ChargeConfig.ChargeValueChanged += Charm.RefreshVisibility;
            Module.SocketPlacement.ChangedRack.AddListener(OnModuleRackChange);
            Module.StatusEffectBucket.statusChanged.AddListener(Charm.RefreshVisibility);
            // Plasma changes are only observed when an economy manager instance is valid at start.
            if (BasicManager<EconomyManager>.IsInstanceValid)
            {
                BasicManager<EconomyManager>.instance.PlasmaAmountChanged += Charm.RefreshVisibility;   
            }

            Module.ModuleAbility.sequencingStatusChanged.AddListener(Charm.RefreshVisibility);
            // Only abilities with a toggle expose this event.
            if (Module.ModuleAbility is ModuleAbilityWithToggle moduleAbilityWithToggle)
            {
                moduleAbilityWithToggle.toggled.AddListener(Charm.RefreshVisibility);
            }

            // First evaluation, so the charm matches the current state before any event arrives.
            Charm.RefreshVisibility();
        }

        /// <summary>
        /// Moves the rack listeners from the old rack to the new one; Unity truthiness skips a
        /// missing or destroyed rack on either side.
        /// </summary>
        private void OnModuleRackChange(ModuleRack formerRack, ModuleRack newRack)
        {
            if (formerRack)
            {
                UnregisterRackEvents(formerRack);
            }

            if (newRack)
            {
                RegisterRackEvents(newRack);
            }
            Charm.RefreshVisibility();
        }
        
        /// <summary>
        /// Changes to rack composition and rack wiring can change which modules are on the rack and
        /// how they are wired, which PlasmaSourceOnSameRack reads, so both are watched.
        /// </summary>
        private void RegisterRackEvents(ModuleRack rack)
        {
            rack.moduleCompositionChanged.AddListener(Charm.RefreshVisibility);
            rack.wiringConfig.rackWiringChanged.AddListener(Charm.RefreshVisibility);
        }
        
        private void UnregisterRackEvents(ModuleRack rack)
        {
            rack.moduleCompositionChanged.RemoveListener(Charm.RefreshVisibility);
            rack.wiringConfig.rackWiringChanged.RemoveListener(Charm.RefreshVisibility);
        }

        /// <summary>
        /// Manager hooks are removed only if each manager is still valid, and the current rack's
        /// listeners are removed through UnregisterRackEvents.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            if (BasicManager<BattleManager>.IsInstanceValid)
            {
                BasicManager<BattleManager>.instance.BattleChanged.RemoveListener(Charm.RefreshVisibility);
                BasicManager<BattleManager>.instance.CurrentTurnChanged.RemoveListener(Charm.RefreshVisibility);
            }

            if (BasicManager<EconomyManager>.IsInstanceValid)
            {
                BasicManager<EconomyManager>.instance.PlasmaAmountChanged -= Charm.RefreshVisibility;   
            }

            if (Module)
            {
                Module.ModuleWiring?.wiringChanged.RemoveListener(Charm.RefreshVisibility);
                Module.ChargeConfig.ChargeValueChanged -= Charm.RefreshVisibility;
                Module.SocketPlacement?.ChangedRack.RemoveListener(OnModuleRackChange);
                if (Module.SocketPlacement != null && Module.SocketPlacement.Rack)
                {
                    UnregisterRackEvents(Module.SocketPlacement.Rack);
                }
                Module.StatusEffectBucket?.statusChanged.RemoveListener(Charm.RefreshVisibility);
                Module.ModuleAbility?.sequencingStatusChanged.RemoveListener(Charm.RefreshVisibility);
                if (Module.ModuleAbility is ModuleAbilityWithToggle moduleAbilityWithToggle)
                {
                    moduleAbilityWithToggle.toggled.RemoveListener(Charm.RefreshVisibility);
                }
            }
        }
    }
}
