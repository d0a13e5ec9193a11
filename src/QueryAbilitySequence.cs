/*
 * Asks the current combatant to choose an ability and waits until `Select` is called. The chosen
 * ability is queued on the sequence tree's parent sequence. The combatant's next turn is created
 * at the current time unless the ability opts out; after idling or aborting it is always created.
 * A combatant without abilities is treated as selecting nothing.
 */
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class QueryAbilitySequence : BasicSequence
{
    public List<Ability> allAbilities = new List<Ability>();
    public Ability selectedAbility;
    [SerializeField]
    protected bool hasSelected = false;

    /// <summary>
    /// Null when the source is not an ability bucket; `Content` then fails on its first line.
    /// </summary>
    public CombatantAbilityBucket AbilityBucket() => Source as CombatantAbilityBucket;

    public bool HasSelected {
        get => hasSelected;
        set {
            hasSelected = value;

            // Only setting it to true notifies listeners; resetting it to false is silent.
            if(hasSelected) {
                SequenceQueue.instance.AbilityQueryChanged.Invoke();
            }
        }
    } 

    public SequenceTreeBattle SequenceTreeBattle() => SequenceTree as SequenceTreeBattle;
    public ICombatant Combatant {
        get => SequenceTreeBattle().turn.Combatant;
    }

    public override void Start() {
        base.Start();
        name = "Ability Query";
    }

    /// <summary>
    /// An aborted query still creates the combatant's next turn, so the combatant stays on the
    /// timeline.
    /// </summary>
    public override void Abort()
    {
        base.Abort();
        Combatant.TurnSystem.CreateNextTurnOfActor(SequenceTreeBattle().Battle(), BattleManager.instance.timeline.CurrentTime);
    }

    protected override IEnumerator Content() {
        // No abilities: an error message is shown and `Select(null)` runs at once, so the loop
        // below is skipped and the idle path follows.
        if(AbilityBucket().AllAbilities().Count() == 0) {
            Combatant.RepresentationConfig.CreateWorldMessage("bug-noabilities", MessageType.error, new Dictionary<string, string>()
            {
                { "$NAME$", Combatant.Name() }
            });
            Select(null);
        } else {
            AbilityBucket().SoundConfig?.Play("hint");
            if (TutorialManager.IsInstanceValid) {
                TutorialManager.instance.AbilityQueryCounts++;
            }
            SequenceQueue.instance.AbilityQueryChanged.Invoke();
            // Polls once per frame until `Select` sets the flag, typically from UI or input
            // handlers.
            while(!hasSelected) {
                yield return null;
            }
        }

        // A null selection means idling. After a 0.3 s pause the next turn is created at the
        // current time.
        if(selectedAbility == null) {
            Combatant.RepresentationConfig.CreateWorldMessage("message-idleworld", MessageType.action, new Dictionary<string, string>()
            {
                { "$NAME$", Combatant.Name() }
            });
            yield return StartCoroutine(TimingManager.instance.WaitForSeconds(.3f));
            Combatant.TurnSystem.CreateNextTurnOfActor(SequenceTreeBattle().Battle(), BattleManager.instance.timeline.CurrentTime);
        } else {
            selectedAbility.QueueSubSequence(SequenceTree.ParentSequence());
            if(!selectedAbility.dontCreateNextTurn)
            {
                Combatant.TurnSystem.CreateNextTurnOfActor(SequenceTreeBattle().Battle(), BattleManager.instance.timeline.CurrentTime);
            }
        }

        // Stop here for time travel in turn
        if(Timing().beforeResolution > 0)
            yield return StartCoroutine(TimingManager.instance.WaitForSeconds(Timing().beforeResolution));

        if(subSequences.Count > 0) {
            yield return StartCoroutine(ResolveSubsequences());
        }
    }

    /// <summary>
    /// Passing null is allowed and means idling. The selection is stored before the flag flips, so
    /// `Content` sees it once it stops waiting.
    /// </summary>
    public void Select(Ability ability) {
        selectedAbility = ability;
        HasSelected = true;
        if(ability) {
            LogLine("Selected Ability: " + ability.Code, LogType.status);
        } else {
            LogLine("Selected Ability: null", LogType.status);
        }
    }
}
