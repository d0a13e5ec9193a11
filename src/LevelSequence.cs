/*
 * Keeps `SequenceQueue.instance.CurrentLevelSequence` pointing at this sequence only while it
 * resolves, then resets it to null.
 */
using UnityEngine;
using System.Collections;

public class LevelSequence : BasicSequence
{
    [SerializeField]
    private Level _level;

    public Level Level { 
        get => _level;
        set => _level = value;
    }

    public Chapter Chapter { get => Level.Chapter; }

    public override IEnumerator Resolve() {
        SequenceQueue.instance.CurrentLevelSequence = this;
        yield return StartCoroutine(base.Resolve());
        SequenceQueue.instance.CurrentLevelSequence = null;
    }
}
