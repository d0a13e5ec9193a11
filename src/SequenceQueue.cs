/*
 * Holds the current level sequence and the current sequence as serialized state and raises a
 * UnityEvent whenever either property is assigned, so listeners can react without polling; it also
 * carries three more change events for other code to invoke.
 */
using UnityEngine;
using UnityEngine.Events;

public class SequenceQueue : BasicManager<SequenceQueue>
{
    [SerializeField] private LevelSequence _currentLevelSequence;

    [SerializeField] private BasicSequence currentSequence;
    public LevelSequence CurrentLevelSequence
    {
        get => _currentLevelSequence;
        // The old value is read before the field is overwritten so listeners get both old and new;
        // the event fires on every assignment, even when the same sequence is assigned again.
        set
        {
            LevelSequence oldValue = _currentLevelSequence;
            _currentLevelSequence = value;

            LevelSequenceChanged.Invoke(oldValue, value);
        }
    }
    
    public BasicSequence CurrentSequence {
        get => currentSequence;
        // Unlike CurrentLevelSequence, this raises a parameterless event and passes no previous
        // value.
        set
        {
            currentSequence = value;
            SequenceChanged.Invoke();
        }
    }

    public UnityEvent<LevelSequence,LevelSequence> LevelSequenceChanged = new UnityEvent<LevelSequence,LevelSequence>();
    
    public UnityEvent SequenceChanged = new UnityEvent();

    public UnityEvent TargetQueryChanged = new UnityEvent();

    public UnityEvent ConfirmationQueryChanged = new UnityEvent();
    
    public UnityEvent AbilityQueryChanged = new UnityEvent();

}
