/*
 * Tracks one module's per-turn firing state and answers the sequencing questions a rack fire
 * sequence asks about it. Setting either progress flag raises this component's
 * sequencingStatusChanged and the screen-wide ModularStateChanged. Firing is gated by the owner's
 * turn state and serialized Conditions, and waiting is decided by wiring order and two lists of
 * PriorityScriptModule checks.
 */
using KBCore.Refs;
using UnityEngine.Events;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

public class ModuleAbility : MonoBehaviour
{
    [SerializeField, FormerlySerializedAs("Module")]
    protected Module _module;
    [FormerlySerializedAs("ability")]
    public Ability Ability;
    public UnityEvent sequencingStatusChanged = new UnityEvent();
    [SerializeField]
    protected List<Condition> _conditionsForModuleToBeFired = new(){};

    [SerializeField]
    protected bool _hasBegunActingThisTurn = false;
    [SerializeField]
    protected bool _hasFinishedActingThisTurn = false;
    [SerializeField]
    List<PriorityScriptModule> _priorityScriptsGenerallyHeldBack = new();
    [SerializeField, FormerlySerializedAs("_priorityScripts")]
    List<PriorityScriptModule> _priorityScriptsWaitingForOtherModules = new();

    public bool HasBegunActingThisTurn
    {
        get {
            return _hasBegunActingThisTurn;
        }
        // Events fire on every set, even when the value is unchanged, and ModularScreen.instance
        // must exist by then.
        set {
            _hasBegunActingThisTurn = value;
            sequencingStatusChanged.Invoke();
            ModularScreen.instance.ModularStateChanged.Invoke();
        }
    }

    public bool HasFinishedActingThisTurn
    {
        get {
            return _hasFinishedActingThisTurn;
        }
        set {
            _hasFinishedActingThisTurn = value;
            sequencingStatusChanged.Invoke();
            ModularScreen.instance.ModularStateChanged.Invoke();
        }
    }

    public void OnValidate() {
        if (!_module) {
            Debug.LogError("ModuleAbility has no module", this);
        }
    }

    /// <summary>
    /// True when any action not excluded from timeline projection has a global relevance flag set;
    /// false when no Ability is assigned.
    /// </summary>
    public bool HasGlobalEffectOnTimeline() {
        if (Ability) {
            return Ability.ActionBucket.actions.Where(a => !a.ignoreInTimelineProjection).Any(a => a.globalRelevance.HasAnyFlag());
        }
        return false;
    }
    /// <summary>
    /// Only a combatant owner whose turn system is on the go qualifies, and only before this module
    /// has begun acting; an empty condition list yields false, not a vacuous true.
    /// </summary>
    public virtual bool WillBeFiredThisTurn() {
        if (_module.Owner() is ICombatant combatant) {
            if (combatant.TurnSystem.IsOnTheGo && !HasBegunActingThisTurn && _conditionsForModuleToBeFired.Count > 0) {
                return _conditionsForModuleToBeFired.All(x => x.Met(SequenceQueue.instance.CurrentSequence));
            }
        }

        return false;
    }

    /// <summary>
    /// Held back while some module in the sequence is upstream of this one, directly or
    /// transitively through ModulesWiredBefore, and has not begun acting yet.
    /// </summary>
    public bool IsHeldBackBecauseOfWiring(AbilitySequenceModularRackFire firingSequence) {
        return firingSequence.modulesToFire.Any(x => {
            return _module.inputJackConfig.ModulesWiredBefore().Contains(x.Module) && !x.Module.ModuleAbility.HasBegunActingThisTurn;
        });
    }

    public bool IsGenerallyHeldBack(AbilitySequenceModularRackFire firingSequence) {
        return _priorityScriptsGenerallyHeldBack.Where(x => x != null).Any(x => x.IsHeldBack(firingSequence));
    }

    /// <summary>
    /// Null entries are skipped in both script lists, and a single script reporting held back is
    /// enough.
    /// </summary>
    public bool IsWaitingForOtherModules(AbilitySequenceModularRackFire firingSequence) {
        return _priorityScriptsWaitingForOtherModules.Where(x => x != null).Any(x => x.IsHeldBack(firingSequence));
    }
}
