/*
 * Resolves one step of battle time. It registers itself as the battle's current time step and
 * fires the beginning-of-time-step hook. It then resolves, one after another, every turn whose
 * computed time has reached this step's `time`, and fires the end-of-time-step hook. Subsequences
 * that the hooks queue are resolved right after each hook. Once everything has resolved, it waits
 * a configured delay, picked by whether the battle's time is ticking backwards.
 */
using UnityEngine;
using System.Collections;

public class BattleTimeStepSequence : BasicSequence, IHasFMODSound
{
    public BattleSequence battleSequence;
    public int time;

    public float waitBetweenTicksForward;
    public float waitBetweenTicksBackward;

    [SerializeField]
    private FMODSoundConfig fmodSoundConfig;
    public FMODSoundConfig SoundConfig { get => fmodSoundConfig; }


    public override IEnumerator Resolve()
    {
        battleSequence.CurrentTimeStepSequence = this;
        // Naming the object after its time, e.g. "Time Step 7", makes each step easy to tell apart
        // in the scene hierarchy.
        name = "Time Step " + time;

        yield return StartCoroutine(base.Resolve());

        if(battleSequence.IsTimeTickingBackwards())
            yield return StartCoroutine(TimingManager.instance.WaitForSeconds(waitBetweenTicksBackward));
        else 
            yield return StartCoroutine(TimingManager.instance.WaitForSeconds(waitBetweenTicksForward));
    }

    protected override IEnumerator Content() {
        yield return StartCoroutine(base.Content());
        HookManager.instance.onBeginningOfTimeStep.Invoke(this);

        if(subSequences.Count > 0) {
            yield return StartCoroutine(ResolveSubsequences());
        }

        // The next turn is re-fetched on every pass, since resolving a turn can change the order.
        // The loop stops when the battle is over, when there is no next turn, when that turn's
        // time (with ability exhaustion and current charge) is later than this step, or when its
        // combatant carries "status-stasis". A turn in stasis blocks every turn queued behind it
        // in this step.
        while(!battleSequence.Battle.IsOver() && battleSequence.Battle.TurnSystem.NextTurn() != null && battleSequence.Battle.TurnSystem.NextTurn().TimeData.Time(addAbilityExhaustion: true, addCurrentGravCharge: true) <= time && (battleSequence.Battle.TurnSystem.NextTurn().Combatant is not IHasStatusEffects || !(battleSequence.Battle.TurnSystem.NextTurn().Combatant as IHasStatusEffects).StatusEffectBucket.HasStatusEffect("status-stasis"))) {
            AddSubSequence(battleSequence.Battle.TurnSystem.NextTurn());
            yield return StartCoroutine(battleSequence.Battle.TurnSystem.NextTurn().Resolve());
        }

        HookManager.instance.onEndOfTimeStep.Invoke(this);

        if(subSequences.Count > 0) {
            yield return StartCoroutine(ResolveSubsequences());
        }
    }

}
