/*
 * Creates and holds a combatant's turns on the battle timeline. CreateNextTurnOfActor rolls an
 * exhaustion inside the basic exhaustion bounds, creates a turn one step after the current time
 * and stores it as UpcomingTurn. CreateTurn instantiates the turn prefab, attaches graphics and a
 * sequence tree, and registers the turn with the battle's turn system, then fills its TimeData.
 * The UpcomingTurn and Initiative setters notify the UI and the battle only when the value really
 * changes. Initial phasing settings round-trip through DataObjectCombatantTurnSystem.
 */
using System;
using FMODUnity;
using UnityEngine;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

public class CombatantTurnSystem : BasicConfig, ISequenceSource, ISerializable
{

    public ICombatant Combatant => Entity as ICombatant;

    public GameObject turnGraphicsPrefab;

    public TimelineCombatant Timeline
    {
        // With no timeline assigned this logs an error and returns null, so callers must handle
        // null.
        get
        {
            if (!timeline)
            {
                Debug.LogError($"[CombatantTurnConfig] Combatant {Combatant.CombatantConfiguration.Name} has no timeline", this);
                return null;
            }
            else
                return timeline;
        }
    }

    [SerializeField] protected TimelineCombatant timeline;

    public ExhaustionConfig basicExhaustion;

    public GameObject turnPrefab;

    [SerializeField] protected BattleTurn _upcomingTurn;

    public BattleTurn UpcomingTurn
    {
        get { return _upcomingTurn; }
        set {
            // Assigning the same turn again does nothing; only a real change marks the timeline UI
            // dirty.
            if (_upcomingTurn != value)
            {
                _upcomingTurn = value;
                TimelineUI.Instance?.SetDirty();
            }
        }
    }


    public CombatantTurnProjection projectionConfig;

    public int InitialPhasing;

    [FormerlySerializedAs("dontRandomizeInitialPhasing")]
    public bool DontRandomizeInitialPhasing;

    public bool ignoreWhenCheckingTurnOrder;
    public bool dontCheckTurnOrder;

    [Tooltip("Who is above whom in the turn order")]
    [SerializeField] protected int initiative;

    [FormerlySerializedAs("isNotAffectedByTimeTicking")][SerializeField] bool _isNotAffectedByTimeTicking;

    public int Initiative
    {
        get => initiative;
        // A change reorders the timeline UI and raises BattleCompositionChanged on the
        // BattleManager instance, so a BattleManager must exist.
        set
        {
            if (initiative != value)
            {
                initiative = value;
                TimelineUI.Instance?.OrderTimelines();
                BasicManager<BattleManager>.instance.BattleCompositionChanged.Invoke();
            }
        }
    }

    public bool IsNotAffectedByTimeTicking
    {
        // The combatant counts as unaffected when the serialized flag is set or when it currently
        // has the "status-stasis" status effect.
        get
        {
            if (_isNotAffectedByTimeTicking)
                return true;
            if (Combatant is IHasStatusEffects hasStatusEffects && hasStatusEffects.StatusEffectBucket.HasStatusEffect("status-stasis"))
                return true;
            return false;
        }
    }

    /// <summary>
    /// The null-conditionals turn a missing battle or a missing current turn into null, which is
    /// then compared with Combatant.
    /// </summary>
    public bool IsOnTheGo => BasicManager<BattleManager>.instance.CurrentBattle?.TurnSystem.CurrentTurn?.Combatant == Combatant;

    public CombatantTurnSystemSpecificity specificity;
    
    public void CreateNextTurnOfActor(BattleSequence battle, int currentTime)
    {
        // Random.Range with ints excludes its upper bound, hence the +1; bounds 2 and 4 give 2, 3
        // or 4.
        BattleTurn turnInstance = CreateTurn(battle, creationTime: currentTime + 1, exhaustion: Random.Range(basicExhaustion.MinExhaustion(), basicExhaustion.MaxExhaustion() + 1));
        UpcomingTurn = turnInstance;
    }

    public BattleTurn CreateTurn(BattleSequence battleSequence, int creationTime, int exhaustion = 0)
    {
        // The inner overload returns null when the sequence or its battle is missing; TimeData is
        // filled only for a real turn, and null is passed back to the caller.
        BattleTurn turnInstance = CreateTurn(battleSequence);

        if (turnInstance)
        {
            turnInstance.TimeData.TurnSystem = this;
            turnInstance.TimeData.turn = turnInstance;
            turnInstance.TimeData.CreationTime = creationTime;
            turnInstance.TimeData.BasicExhaustion = exhaustion;
            turnInstance.LogLine($"Created on {creationTime} with exhaustion {exhaustion}", LogType.status);
        }

        return turnInstance;
    }

    protected BattleTurn CreateTurn(BattleSequence battleSequence)
    {
        if (!battleSequence)
        {
            Debug.LogWarning("[CombatantTurnSystem] No battle sequence", this);
            return null;
        }
        else if (!battleSequence.Battle)
        {
            Debug.LogWarning("[CombatantTurnSystem] BattleSequence " + battleSequence.name + " has no battle", this);
            return null;
        }

        // The turn is parented under the battle's turn system only after it has been added there.
        BattleTurn turnInstance = InstantiateSequence() as BattleTurn;

        turnInstance.Combatant = Combatant;
        turnInstance.Graphics = CreateTurnGraphics(turnInstance);

        turnInstance.SequenceTree = new SequenceTreeBattle(turnInstance, battleSequence);

        battleSequence.Battle.TurnSystem.AddTurn(turnInstance);
        turnInstance.transform.SetParent(battleSequence.Battle.TurnSystem.transform);

        return turnInstance;
    }

    /// <summary>
    /// This base version returns no sub-sequence.
    /// </summary>
    public virtual BasicSequence QueueSubSequence(BasicSequence parentSequence, Basic injectedObject = null)
    {
        return null;
    }

    public BasicSequence InstantiateSequence()
    {
        // turnPrefab must carry a BattleTurn component; Source is set so the turn refers back to
        // this turn system.
        BattleTurn spawnedSequence = GameObject.Instantiate(turnPrefab).GetComponent<BattleTurn>();
        spawnedSequence.Source = this;
        return spawnedSequence;
    }

    public TurnUI CreateTurnGraphics(BattleTurn battleTurn)
    {
        TurnUI turnGraphics = GameObject.Instantiate(turnGraphicsPrefab).GetComponent<TurnUI>();
        turnGraphics.Turn = battleTurn;
        battleTurn.Graphics = turnGraphics;

        // The graphics are added to the combatant's representation list so that they are tracked
        // with its other representations.
        turnGraphics.representationConfig = Combatant.RepresentationConfig;
        Combatant.RepresentationConfig.Representations.Add(turnGraphics);

        return turnGraphics;
    }

    public override void OnDestroy()
    {
        // The pending upcoming turn is destroyed, unless it is the turn currently in play, and
        // only while the BattleManager still exists.
        if (UpcomingTurn && BasicManager<BattleManager>.IsInstanceValid && BasicManager<BattleManager>.instance.CurrentTurn() != UpcomingTurn)
            GameObject.Destroy(UpcomingTurn.gameObject);
        base.OnDestroy();
    }

    public void EstablishFromDataObject(DataObject dataObject)
    {
        // dataObject must be a DataObjectCombatantTurnSystem; ToDataObject has the same
        // requirement.
        DataObjectCombatantTurnSystem dataObjectCombatantTurnSystem = dataObject as DataObjectCombatantTurnSystem;
        InitialPhasing = dataObjectCombatantTurnSystem.initialPhasing;
        DontRandomizeInitialPhasing = dataObjectCombatantTurnSystem.dontRandomizeInitialPhasing;
    }

    public DataObject ToDataObject(DataObject dataObject)
    {
        (dataObject as DataObjectCombatantTurnSystem).initialPhasing = InitialPhasing;
        (dataObject as DataObjectCombatantTurnSystem).dontRandomizeInitialPhasing = DontRandomizeInitialPhasing;
        return dataObject;
    }
}
