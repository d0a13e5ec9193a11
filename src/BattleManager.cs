/*
 * Holds the battle and battle sequence in progress and exposes UnityEvents that other code can
 * listen to. Both setters raise BattleChanged on every assignment, including assignments of null.
 * CurrentTurn reads the turn from the current battle's turn system and returns null when there is
 * no battle. The manager also spawns the info sequence for a turn order change and attaches it as
 * a sub-sequence of an ability sequence.
 */
using UnityEngine;
using UnityEngine.Events;

public class BattleManager : BasicManager<BattleManager>, IHasFMODSound
{
    [SerializeField]
    private FMODSoundConfig soundConfig;
    
    public FMODSoundConfig SoundConfig => soundConfig;

    public GameObject battlePrefab;
    public GameObject battleSequencePrefab;
    public Timeline timeline;

    [SerializeField]
    protected LevelContentBattle currentBattle;
    [SerializeField]
    protected BattleSequence currentBattleSequence;

    public UnityEvent BattleChanged = new UnityEvent();
    public UnityEvent BattleCompositionChanged = new UnityEvent();
    public UnityEvent CurrentTurnChanged = new UnityEvent();
    public UnityEvent TurnOrderChanged = new UnityEvent();
    public UnityEvent RatingChanged = new UnityEvent();
    public UnityEvent BeginningOfStormChanged = new UnityEvent();

    public LevelContentBattle CurrentBattle
    {
        get => currentBattle;
        set
        {
            currentBattle = value;
            BattleChanged.Invoke();
        }
    }

    public BattleSequence CurrentBattleSequence
    {
        get => currentBattleSequence;

        set
        {
            currentBattleSequence = value;
            BattleChanged.Invoke();
        }
    }

    public BattleTurn CurrentTurn()
    {
        if (CurrentBattle != null)
        {
            return CurrentBattle.TurnSystem.CurrentTurn;
        }
        return null;
    }

    public GameObject infoSequenceTurnOrderChangedPrefab;

    public void InstantiateInfoSequenceTurnOrderChanged(AbilitySequence abilitySequence)
    {
        // The info object is parented under the ability sequence's transform and given the same
        // sequence tree before it is added as a sub-sequence.
        var infoSequenceGameObject = Instantiate(infoSequenceTurnOrderChangedPrefab, abilitySequence.transform);
        var sequence = infoSequenceGameObject.GetComponent<InfoSequenceTurnOrderChanged>();
        sequence.SequenceTree = abilitySequence.SequenceTree;
        abilitySequence.AddSubSequence(sequence);
    }
}
