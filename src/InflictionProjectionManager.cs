/*
 * Keeps two lists of projected inflictions for the battle preview: targeted ones built from the
 * query target currently being aimed, and non-targeted ones from combatants' upcoming turns and
 * the current combatant's modules. The non-targeted list is rebuilt whenever the turn or the
 * modular state changes, through listeners added in Start. The targeted refresh is public and is
 * not subscribed to anything here. Each refresh clears its list, rebuilds it, runs charge
 * inflictions through their target's projection config, and then raises its own change event.
 * GetProjectedInflictions merges both lists for readers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class InflictionProjectionManager : BasicManager<InflictionProjectionManager>
    {
        /// <summary>
        /// Filled only by RefreshProjectedTargetedInflictions. The property hands out this same
        /// list, so a caller holding it sees it emptied and refilled on each refresh.
        /// </summary>
        [SerializeField] private List<Infliction> _projectedTargetedInflictions = new List<Infliction>();
        public List<Infliction> ProjectedTargetedInflictions => _projectedTargetedInflictions;
        public event System.Action ProjectedTargetedInflictionChanged;
        
        [SerializeField] private List<Infliction> _projectedNonTargetedInflictions = new List<Infliction>();
        public List<Infliction> ProjectedNonTargetedInflictions => _projectedNonTargetedInflictions;

        /// <summary>
        /// Builds a new list with targeted entries first, then non-targeted ones. With the flag
        /// true, non-targeted entries whose ProjectOntoTimeline is false are dropped; targeted
        /// entries are never filtered.
        /// </summary>
        public List<Infliction> GetProjectedInflictions(bool limitNonTargetedInflictionsToThoseOnTimeline)
        {
            return limitNonTargetedInflictionsToThoseOnTimeline ? 
                ProjectedTargetedInflictions.Concat(ProjectedNonTargetedInflictions.Where(x => x.ProjectOntoTimeline)).ToList() : 
                ProjectedTargetedInflictions.Concat(ProjectedNonTargetedInflictions).ToList();
        }

        public event System.Action ProjectedNonTargetedInflictionsChanged;
        
        public override void Start()
        {
            base.Start();
            // Turn changes and modular state changes are the only triggers for rebuilding the
            // non-targeted list.
            BattleManager.instance.CurrentTurnChanged.AddListener(RefreshProjectedNonTargetedInflictions);
            ModularScreen.instance.ModularStateChanged.AddListener(RefreshProjectedNonTargetedInflictions);
        }

        public void RefreshProjectedTargetedInflictions()
        {
            // The list is cleared before the battle check, so with no current battle listeners are
            // notified of an empty list.
            _projectedTargetedInflictions.Clear();
            if (!BattleManager.instance.CurrentBattle)
            {
                ProjectedTargetedInflictionChanged.Invoke();
                return;
            }

            if (SequenceQueue.instance.CurrentSequence != null)
            {
                if (SequenceQueue.instance.CurrentSequence is QueryTarget queryTarget)
                {
                    // A preview is built only while a manual, not yet confirmed target is marked
                    // for an action that has elements. Auto-targeting, no marked target or an
                    // already selected target leaves the list empty.
                    if (queryTarget.Action != null && queryTarget.Action.ActionElements.Count > 0 && !queryTarget.autoTargeting && 
                        queryTarget.MarkedTarget != null && !queryTarget.HasSelected)
                    {
                        // Keeps only group sources aimed at this query's TargetQuerySource,
                        // flattens their infliction sources, and keeps the charge sources.
                        foreach (var x in queryTarget.Action.GetComponentsInChildren<InflictionGroupSource>().Where(x =>
                            x != null && x.targetSource == queryTarget.TargetQuerySource).SelectMany(x => x.inflictionSources).Where(x => x != null && x is InflictionSourceCharge).Cast<InflictionSourceCharge>())
                        {
                            // Non-charge instantiations are discarded. Each kept charge is aimed
                            // at the marked target, which is null if that target is not
                            // IInflictable, and gets its charge precomputed from this query.
                            if (x.InstantiateInfliction() is InflictionCharge infliction)
                            {
                                infliction.Target = queryTarget.MarkedTarget as IInflictable;
                                infliction.ProjectedCharge = x.ProjectedCharge(null, queryTarget);
                                _projectedTargetedInflictions.Add(infliction);
                            }
                        }
                    }
                }
            }
                
            // Only charge inflictions with a target whose config has a projection object are
            // modified. Others stay in the list unmodified.
            foreach (var x in _projectedTargetedInflictions.Where(x => x is InflictionCharge && x.Target != null && x.Target.InflictionConfig.projection))
            {
                x.Target.InflictionConfig.projection.ApplyModificationsAndTransformations(x as InflictionCharge);
            }
            
            ProjectedTargetedInflictionChanged.Invoke();
        }

        private void RefreshProjectedNonTargetedInflictions()
        {
            _projectedNonTargetedInflictions.Clear();
            if (!BattleManager.instance.CurrentBattle)
            {
                ProjectedNonTargetedInflictionsChanged?.Invoke();
                return;
            }

            // Upcoming-move inflictions are added first, then module status-effect inflictions, so
            // list order follows these two passes.
            AddProjectedInflictionsFromCombatantProjectedMoves();

            AddProjectedInflictionsFromModuleStatusEffects();
            
            // Like the targeted pass, this one skips inflictions that have no target or whose
            // target has no projection config.
            foreach (var x in ProjectedNonTargetedInflictions.Where(x => x is InflictionCharge && x.Target != null && x.Target.InflictionConfig.projection))
            {
                x.Target.InflictionConfig.projection.ApplyModificationsAndTransformations(x as InflictionCharge);
            }

            ProjectedNonTargetedInflictionsChanged?.Invoke();
        }

        private void AddProjectedInflictionsFromCombatantProjectedMoves()
        {
            // Skips combatants with no upcoming turn and turns with no projected ability
            // instruction. The projected inflictions are added as the instruction holds them, not
            // as new instances.
            foreach (var x in BattleManager.instance.CurrentBattle.Combatants(true).Where(x => x.TurnSystem.UpcomingTurn).Select(x => x.TurnSystem.UpcomingTurn.AbilityProjection.ProjectedAbilityInstruction).Where(x => x != null))
            {
                foreach (var y in x.ProjectedInflictions)
                {
                    _projectedNonTargetedInflictions.Add(y);
                }
            }
        }

        private void AddProjectedInflictionsFromModuleStatusEffects()
        {
            // Module inflictions are gathered only when there is a current turn and its combatant
            // has a module rack.
            if (BattleManager.instance.CurrentBattle.TurnSystem.CurrentTurn)
            {
                if (BattleManager.instance.CurrentBattle.TurnSystem.CurrentTurn.Combatant is IHasModuleRack 
                    iHasModuleRack)
                {
                    // A module counts only if it has not begun acting this turn, is wired enough
                    // to activate, and does not carry the "status-modulecrust" status effect.
                    foreach (var x in iHasModuleRack.ModuleRack.Modules.Where(x => !x.ModuleAbility.HasBegunActingThisTurn && x.ModuleWiring.IsSufficientlyWiredForProperActivation() && !x.StatusEffectBucket.HasStatusEffect("status-modulecrust")))
                    {
                        foreach (var y in x.StatusEffectBucket.StatusEffects)
                        {
                            // Walks every non-null action of each status effect and keeps the
                            // action elements that are InflictionGroupSource.
                            foreach (var z in y.ActionBucket.actions.Where(x => x).SelectMany(x => x.ActionElements).Where(x => x && x is InflictionGroupSource).Cast<InflictionGroupSource>())
                            {
                                foreach (var f in z.inflictionSources.Where(x => x is InflictionSource))
                                {
                                    // Unlike the targeted pass, every InflictionSource is
                                    // instantiated, charge or not. The target is resolved through
                                    // the group's targetSource and becomes null if the reference
                                    // is not IInflictable.
                                    var infliction = (f as InflictionSource).InstantiateInfliction();
                                    infliction.Target = (z.targetSource as IObjectReference).GetProjectedReference(null) as IInflictable;
                                    _projectedNonTargetedInflictions.Add(infliction);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
