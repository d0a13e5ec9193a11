/*
 * Base for query elements, with a serialized sound config and lastQuery, the query that subclasses
 * last instantiated; GetReference defaults to null.
 */
using UnityEngine;

public abstract class BasicQueryElement : ActionElementQueuedSubsequence, IHasFMODSound {
    [SerializeField]
    private FMODSoundConfig soundConfig;

    public QueryBasic lastQuery;

    public FMODSoundConfig SoundConfig {
        get {
            return soundConfig;
        }
    }

    public virtual Basic GetReference(BasicSequence sequence) {
        return null;
    }
}
