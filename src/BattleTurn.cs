/*
 * Runs one combatant's turn as a sequence. While it runs, it is the turn system's current turn. It
 * fires begin, end and after hooks, each followed by the subsequences those hooks queued, and
 * focuses the combatant. A manually controlled player gets its ability bucket's sequence queued.
 * Any other combatant executes the move from its ability projection. The combatant's next turn is
 * usually created here. `BattleTurnTimeData` computes when a turn takes place: creation time plus
 * exhaustion and charge, never earlier than the timeline's current time. Changing any of its
 * stored times notifies the timeline.
 */
using UnityEngine;
using UnityEngine.Serialization;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class BattleTurn : BasicSequence
{
    [FormerlySerializedAs("graphics")]
    public TurnUI Graphics;

    [SerializeField]
    private ICombatant _combatant;
    public ICombatant Combatant {
        get => _combatant;
        set => _combatant = value;
    }

    public BattleTurnTimeData TimeData;

    public CombatantTurnSystem TurnSystem { get => Combatant.TurnSystem; }

    public BattleTurnOrderInfo OrderInfo;

    public BattleTurnTurnOrderConfig turnOrderConfig;

    /// <summary>
    /// Zero means unset. `Start` replaces it with a value from `Random.Range(0,100000)`, whose
    /// integer upper bound is exclusive, so a seed that was set explicitly survives.
    /// </summary>
    public int randomSeed;

    [FormerlySerializedAs("projectionConfig")]
    public BattleTurnAbilityProjection AbilityProjection;

    [SerializeField]
    private AbilityInstruction _moveToExecute;
    public AbilityInstruction MoveToExecute {
        get => _moveToExecute;
        set => _moveToExecute = value;
    }

    public BattleSequence BattleSequence { get => SequenceTree.ParentSequence() as BattleSequence; }
    public LevelContentBattle Battle { get => BattleSequence.Battle; }
    /// <summary>
    /// False when `Battle` is null or a destroyed Unity object, as well as when another turn is
    /// current.
    /// </summary>
    public bool IsCurrentTurn { get => Battle && Battle.TurnSystem.CurrentTurn == this; }

    public override void Start()
    {
        base.Start();

        if(randomSeed == 0)
            randomSeed = Random.Range(0,100000);
        RefreshName();
    }

    private void RefreshName()
    {
        // Produces names like "{12} Turn Name". The time is the same one the time step uses for
        // ordering. A null combatant gives an empty name suffix.
        name = "{" + TimeData.Time(addAbilityExhaustion: true, addCurrentGravCharge: true) + "} Turn " + Combatant?.CombatantConfiguration.Name;
    }

    protected override IEnumerator Content()
    {
        RefreshName();

        // Set before the hooks fire, so handlers and `UncappedTime` already treat this turn as
        // current and see its time as the timeline's current time.
        Battle.TurnSystem.CurrentTurn = this;

        HookManager.instance.onBeginningOfTurn.Invoke(this);
        if(subSequences.Count > 0) {
            yield return StartCoroutine(ResolveSubsequences());
        }

        FocusCombatant();

        {
            // Without a combatant, the turn shows an error screen message and ends `Content` right
            // here. That skips the end-of-turn and after-turn hooks and the outcome check.
            if(Combatant == null)
            {
                MessagingManager.instance.CreateScreenMessage(ScreenManager.instance.GetScreen(ScreenModeRight.battle), MessageType.error, this, "bug-noactor", new Dictionary<string, string>()
                {
                    { "$TURN$", ToString() }
                });
                yield break;
            }

            // Only a manually controlled player defers to its ability bucket, which queues its own
            // subsequence on this turn; that subsequence resolves below. Autopilot players take
            // the projected-move path like any other combatant.
            if(Combatant is PlayerCharacter playerCharacter && !playerCharacter.autoPilot)
            {
                Combatant.AbilityBucket().QueueSubSequence(this);
            }
            else
            {
                // The projection is recomputed once for actual execution and then disabled, so the
                // chosen move no longer changes while it resolves.
                MoveToExecute = AbilityProjection?.RefreshProjectedMove(ActionFactuality.execution);

                AbilityProjection.enabled = false;

                // With no move, the combatant idles. Its next turn is still created at the current
                // time unless its turn-system specificity forbids automatic creation.
                if(MoveToExecute == null)
                {
                    Combatant.RepresentationConfig.CreateWorldMessage("message-idleworld", MessageType.action);
                    if(!Combatant.TurnSystem.specificity.dontAutomaticallyCreateNextTurn)
                    {
                        TurnSystem.CreateNextTurnOfActor(BattleManager.instance.CurrentBattleSequence, BattleManager.instance.timeline.CurrentTime);
                    }
                }
                else
                {
                    MoveToExecute.Ability.QueueSubSequence(this, MoveToExecute);

                    LogLine("Queued projected ability " + MoveToExecute.Ability, LogType.status);
                    
                    // Either the ability or the combatant's specificity can suppress creating the
                    // next turn, e.g. for abilities that schedule turns themselves.
                    if(!MoveToExecute.Ability.dontCreateNextTurn && !Combatant.TurnSystem.specificity.dontAutomaticallyCreateNextTurn)
                    {
                        TurnSystem.CreateNextTurnOfActor(BattleManager.instance.CurrentBattleSequence, BattleManager.instance.timeline.CurrentTime);
                    }
                }
            }

            // The turn order is snapshotted before the queued subsequences resolve, so changes
            // made during resolution can be measured against it.
            turnOrderConfig.SaveTurnOrderBefore();

            // Stop here for time travel in turn
            if(Timing().beforeResolution > 0)
                yield return StartCoroutine(TimingManager.instance.WaitForSeconds(Timing().beforeResolution));

            if(subSequences.Count > 0) {
                yield return StartCoroutine(ResolveSubsequences());
            }
        }

        HookManager.instance.onEndOfTurn.Invoke(this);
        if(subSequences.Count > 0) {
            yield return StartCoroutine(ResolveSubsequences());
        }

        // The outcome is checked only after end-of-turn subsequences, so effects queued by
        // end-of-turn hooks count toward victory or defeat.
        Battle.CheckForBattleOutcome();

        HookManager.instance.afterTurn.Invoke(this);
        if(subSequences.Count > 0) {
            yield return StartCoroutine(ResolveSubsequences());
        }
    }
    /// <summary>
    /// After the base resolution finishes, the current-turn pointer is cleared and the turn's UI
    /// object is destroyed.
    /// </summary>
    public override IEnumerator Resolve() {
        yield return StartCoroutine(base.Resolve());
        
        Battle.TurnSystem.CurrentTurn = null;

        if(Graphics)
            Destroy(Graphics.gameObject);
    }

    protected void FocusCombatant()
    {
        if(Combatant is IHasModuleRack moduleRack)
        {
            ModularScreen.instance.focusConfig.Focus(Combatant, true);
        }
        else if(Combatant is Module module)
        {
            ModularScreen.instance.focusConfig.Focus(module, true);
        }
    }

    /// <summary>
    /// Detaches the turn from its battle's subsequence list and from the turn system, so a
    /// destroyed turn is never resolved or ordered again. The UI is destroyed here too, because a
    /// turn can be destroyed without ever resolving.
    /// </summary>
    public override void OnDestroy() {
        base.OnDestroy();

        if (SequenceTree != null) {
            if (SequenceTree is SequenceTreeBattle sequenceTreeBattle) {
                if (sequenceTreeBattle.Battle() && sequenceTreeBattle.Battle().subSequences.Contains(this)) {
                    sequenceTreeBattle.Battle().subSequences.Remove(this);
                }
            }
        }

        Battle?.TurnSystem?.RemoveTurn(this);

        if(Graphics)
            Destroy(Graphics.gameObject);
    }
}

/// <summary>
/// Holds a turn's stored times and derives its effective time from them. `turn` links back to the
/// owning `BattleTurn`; without that link, edits stay silent toward the timeline.
/// </summary>
[System.Serializable]
public class BattleTurnTimeData
{
    public CombatantTurnSystem TurnSystem;
    public BattleTurn turn;

    [SerializeField]
    protected int _creationTime;
    
    [SerializeField]
    protected int _abilityExhaustion;
    
    [SerializeField]
    protected int _basicExhaustion;

    /// <summary>
    /// All three setters share one rule: the timeline's `ConfigurationChanged` fires only when the
    /// value actually changes and `turn` is set. Assigning an equal value does nothing.
    /// </summary>
    public int CreationTime {
        get => _creationTime;
        set {
            if(value != _creationTime) 
            {
                _creationTime = value;
                if(turn)
                    BattleManager.instance.timeline.ConfigurationChanged.Invoke();
            }
        }
    }

    public int AbilityExhaustion {
        get => _abilityExhaustion;
        set {
            if(value != _abilityExhaustion)
            {
                _abilityExhaustion = value;
                if(turn)
                    BattleManager.instance.timeline.ConfigurationChanged.Invoke();
            }
        }
    }

    public int BasicExhaustion { 
        get => _basicExhaustion;
        set {
            if(value != _basicExhaustion) 
            {
                _basicExhaustion = value;
                if(turn)
                    BattleManager.instance.timeline.ConfigurationChanged.Invoke();
            }
        }
    }

    public Timeline Timeline { get => BattleManager.instance.timeline; }
    public ICombatant Combatant { get => TurnSystem?.Combatant; }

    /// <summary>
    /// Compares only the three stored times; which turn or turn system owns the data is ignored.
    /// </summary>
    public bool IsEqualTo(BattleTurnTimeData otherTimeData) {
        return
            BasicExhaustion == otherTimeData.BasicExhaustion &&
            AbilityExhaustion == otherTimeData.AbilityExhaustion && 
            CreationTime == otherTimeData.CreationTime;
    }

    /// <summary>
    /// Example: current time 10, creation 5, basic exhaustion 4, ability exhaustion 3, charge 2.
    /// Uncapped time is 5+4+3+2 = 14, and the capped result is max(10, max(8, 14)) = 14. At current
    /// time 20 the result would be 20.
    /// </summary>
    public int Time(bool addAbilityExhaustion = true, bool addCurrentGravCharge = true, IEnumerable<InflictionCharge> projectedInflictions = null)
    {
        return CappedTime(UncappedTime(addAbilityExhaustion, addCurrentGravCharge, projectedInflictions));
    }

    /// <summary>
    /// The floor `CreationTime + AbilityExhaustion` always includes ability exhaustion. So with
    /// `addAbilityExhaustion` false, the result can still exceed the uncapped value: creation 5,
    /// ability 3, basic 0 gives uncapped 5 but capped 8.
    /// </summary>
    private int CappedTime(int uncappedTime)
    {
        return
            Mathf.Max(Timeline.CurrentTime, Mathf.Max(
                CreationTime + AbilityExhaustion,
                uncappedTime
            ));
    }

    /// <summary>
    /// Time is Creation Time + Basic Exhaustion + Ability Exhaustion when addAbilityExhaustion + Current Grav Charge when addCurrentGravCharge + Projected grav charge of all projected inflictions on this Combatant
    /// </summary>
    public int UncappedTime(bool addAbilityExhaustion, bool addCurrentGravCharge, IEnumerable<InflictionCharge> projectedInflictions = null)
    {
        // If this is the current turn, simply return the current time
        if(turn != null && BattleManager.instance.CurrentTurn() == turn)
            return Timeline.CurrentTime;

        // Basic exhaustion is always included; only the ability exhaustion and the charge terms
        // are optional.
        int uncappedTime = CreationTime + BasicExhaustion;

        if(addAbilityExhaustion)
            uncappedTime += AbilityExhaustion;

        if (Combatant != null)
        {
            // Charge terms apply only to combatants that implement `IHasChargeConfig`. A config
            // marked `doesNotAffectTimeline` still lets projected inflictions through.
            if(Combatant is IHasChargeConfig chargeable)
            {
                if(addCurrentGravCharge && !chargeable.ChargeConfig.doesNotAffectTimeline)
                    uncappedTime += chargeable.ChargeConfig.CurrentChargeValue;

                if(projectedInflictions != null)
                {
                    // Only graviton inflictions whose target is this combatant count, and each
                    // adds its projected charge. Two projected charges of 2 and 3 push the turn
                    // back by 5.
                    foreach(var inflictionCharge in projectedInflictions.Where(x => x.Type == InflictionChargeType.gravitonInfliction))
                    {
                        if(inflictionCharge.Target == Combatant as IInflictable)
                        {
                            uncappedTime += inflictionCharge.ProjectedCharge;
                        }
                    }
                }
            }
        }

        return uncappedTime;
    }
}
