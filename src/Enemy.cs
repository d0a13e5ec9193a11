/*
 * Adds run-aware behaviour to a character that is driven by an EnemyConfiguration. On Awake it
 * creates each configured skill whose chapter window and minimum difficulty fit the current run.
 * On Start it may subscribe to the end of battle so that an enemy kept after death is removed
 * then. On click it either answers a pending target query or focuses the enemy. On load it
 * restores scaling data. BuddyPreference pairs an entity configuration with a preference
 * modification.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

[Serializable]
public class BuddyPreference
{
    public EntityConfiguration combatantConfiguration;
    public float preferenceModification;
}

public class Enemy : Character, ISerializable
{
    #region Enemy Scaling

    public EnemyScalingProperties scaling;

    #endregion

    /// <summary>
    /// Gives null when the configuration is not an EnemyConfiguration; Awake and Start check for
    /// this.
    /// </summary>
    public EnemyConfiguration EnemyConfiguration => _configuration as EnemyConfiguration;

    #region MonoManager Stuff

    public override void Awake()
    {
        base.Awake();

        if (EnemyConfiguration != null)
        {
            // An option applies when the current chapter ID lies within MinimumChapter and
            // MaximumChapter inclusive, and its MinimumDifficulty sits no later in
            // DifficultyManager's list than the run's difficulty. Example: with the list [easy,
            // normal, hard] and a run on normal (index 1), an option needing hard (2) is skipped
            // and one needing easy (0) is kept. IndexOf returns -1 for a null or unlisted
            // MinimumDifficulty, so such an option always passes the difficulty test.
            foreach (var skillOption in EnemyConfiguration.SkillOptions.Where(x => x.MinimumChapter <= BasicManager<RunManager>.instance.currentRun.worldManager.CurrentChapter.ID && x.MaximumChapter >= BasicManager<RunManager>.instance.currentRun.worldManager.CurrentChapter.ID && !(BasicManager<DifficultyManager>.instance.DifficultyConfigurations.IndexOf(x.MinimumDifficulty) > BasicManager<DifficultyManager>.instance.DifficultyConfigurations.IndexOf(BasicManager<RunManager>.instance.currentRun.DifficultyConfiguration))))
            {
                // Each selected option yields a new skill instance from SkillFactory, which is
                // added to this enemy's ability bucket.
                BasicManager<SkillFactory>.instance.InstantiateSkill(skillOption.SkillConfiguration).AddToAbilityBucket(AbilityBucket());
            }
        }
    }

    public override void Start()
    {
        // Only enemies that keep their GameObject after death subscribe. DestroyOnEndOfBattle
        // removes the listener once it has destroyed the object.
        if (EnemyConfiguration && EnemyConfiguration.DontDestroyGameObjectAfterDeath)
        {
            BasicManager<HookManager>.instance.onEndOfBattle.AddListener(DestroyOnEndOfBattle);
        }
    }

    #endregion

    #region HasModularScreen Stuff

    public override void Click(BaseEventData eventData)
    {
        // ignore while tutorial is open
        if (BasicManager<TutorialManager>.IsInstanceValid && BasicManager<TutorialManager>.instance.IsTutorialWindowOpen())
        {
            return;
        }

        // The click counts as a target pick only while this enemy is a possible target and the
        // query's source is absent or not an enemy combatant. A player's click therefore never
        // answers a query that an enemy started; in that case the click falls through to focusing.
        if (IsPossibleTargetOfTargetQuery() && (!(BasicManager<SequenceQueue>.instance.CurrentSequence as QueryTarget).TargetQuerySource || !((BasicManager<SequenceQueue>.instance.CurrentSequence as QueryTarget).TargetQuerySource.Action.Combatant as IHasSquad).IsEnemy()))
        {
            // During a query, a right click only focuses the enemy and leaves the query
            // unanswered.
            if (eventData is PointerEventData pointerEventData && pointerEventData.button == PointerEventData.InputButton.Right)
            {
                ModularScreen.instance.focusConfig.Focus(this, true);
                return;
            }

            (BasicManager<SequenceQueue>.instance.CurrentSequence as QueryTargetCombatant).TargetedCombatant = this;
            return;
        }

        // Reached when no usable target query is running, so the click focuses this enemy on the
        // modular screen.
        ModularScreen.instance.focusConfig.Focus(this, true);
    }

    #endregion

    #region Serialization

    public override void EstablishFromDataObject(DataObject dataObject)
    {
        base.EstablishFromDataObject(dataObject);

        DataObjectEnemy dataObjectEnemy = dataObject as DataObjectEnemy;

        // Scaling is restored only when the saved record has scaling data; otherwise the scaling
        // object keeps its current values.
        if (dataObjectEnemy.enemyScaling != null)
        {
            scaling.EstablishFromDataObject(dataObjectEnemy.enemyScaling);
        }
    }

    #endregion

    #region Event Callbacks

    protected void DestroyOnEndOfBattle(BattleSequence battleSequence)
    {
        // Acts only on a dead enemy; a living one keeps its listener for later battles.
        if (EnemyConfiguration && EnemyConfiguration.DontDestroyGameObjectAfterDeath && HPConfig.IsDead)
        {
            // Unsubscribes before destroying, so the event holds no reference to the destroyed
            // object.
            BasicManager<HookManager>.instance.onEndOfBattle.RemoveListener(DestroyOnEndOfBattle);
            RepresentationConfig.DestroyRepresentations();
            Destroy(gameObject);
        }
    }

    #endregion
}
