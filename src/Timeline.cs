/*
 * Holds the battle timeline: a list of time steps, a current time that raises TimeChanged when it
 * changes, and events for view changes. It looks up time steps by absolute time, plays a tick
 * sound chosen by the parity of the current time and the battle's time direction, and builds
 * per-step sequences that hang off the current battle sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class Timeline : Basic, IHasFMODSound
{
    [SerializeField] private FMODSoundConfig fmodSoundConfig;
    public FMODSoundConfig SoundConfig => fmodSoundConfig;
    public GameObject battleTimeStepSequencePrefab;
    
    public List<TimeStep> timeSteps = new List<TimeStep>();
    
    public event System.Action TimeChanged;

    [SerializeField] protected int _currentTime;
    
    public int CurrentTime
    {
        get => _currentTime;
        // Assigning the same value returns early, so TimeChanged fires only on a real change.
        set
        {
            if (_currentTime == value) return;
            
            _currentTime = value;
            TimeChanged?.Invoke();
        }
    }
    
    public UnityEvent TimelineVisibilityChanged = new UnityEvent();
    public UnityEvent TimeDirectionChanged = new UnityEvent();
    public UnityEvent ConfigurationChanged = new UnityEvent();
    public UnityEvent RelevantModuleHoverOrWiringChanged = new UnityEvent();

    /// <summary>
    /// Any time at or before the current time maps to the first entry. A later time returns the
    /// first step whose AbsoluteTime matches; if none matches, the entry at index 13 is returned,
    /// so the list must hold at least 14 steps. For example, with current time 5, a request for 3
    /// returns timeSteps[0].
    /// </summary>
    public TimeStep GetTimeStep(int absoluteTime)
    {
        if (absoluteTime <= CurrentTime) return timeSteps[0];
        
        if (timeSteps.Any(x => x.AbsoluteTime() == absoluteTime))
        {
            return timeSteps.Find(x => x.AbsoluteTime() == absoluteTime);
        }
        return timeSteps[13];
    }

    /// <summary>
    /// Even times play tick1 and odd times play tick2, with the reversed variants used when the
    /// battle's time runs backwards. For example, time 4 plays tick1 and time 7 plays tick2. In C#
    /// a negative odd time gives -1 % 2 = -1, so it also takes the tick2 branch.
    /// </summary>
    public void PlayTickSound()
    {
        if (CurrentTime % 2 == 0)
        {
            SoundConfig?.Play(BasicManager<BattleManager>.instance.CurrentBattleSequence.IsTimeTickingBackwards() ? "tick1reversed" : "tick1");
        }
        else
        {
            SoundConfig?.Play(BasicManager<BattleManager>.instance.CurrentBattleSequence.IsTimeTickingBackwards() ? "tick2reversed" : "tick2");
        }
    }

    /// <summary>
    /// The prefab must carry a BattleTimeStepSequence component; otherwise GetComponent returns
    /// null and the next line throws.
    /// </summary>
    public BattleTimeStepSequence CreateSequenceForTimeStep(int time)
    {
        var sequence = Instantiate(battleTimeStepSequencePrefab).GetComponent<BattleTimeStepSequence>();
        sequence.time = time;
        sequence.battleSequence = BasicManager<BattleManager>.instance.CurrentBattleSequence;
        // The battle's sequence tree is cloned so each time step gets its own tree, which is then
        // pointed back at the battle sequence as parent and registered as a sub-sequence.
        sequence.SequenceTree = BasicManager<BattleManager>.instance.CurrentBattleSequence.SequenceTree.Clone();
        sequence.SequenceTree.parentSequence = BasicManager<BattleManager>.instance.CurrentBattleSequence;
        BasicManager<BattleManager>.instance.CurrentBattleSequence.AddSubSequence(sequence);
        return sequence;
    }
}
