/*
 * Tracks whether an act is locked, unlocking or unlocked, and raises UnlockStatusChanged whenever
 * the status is set. CanBeUnlocked guards Unlock, a coroutine that triggers the rider's unlock
 * animation, announces a level change, waits 1.6 seconds, then marks the act unlocked and plays
 * its sound.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using KoboldKit;
using UnityEngine;
using UnityEngine.Serialization;

public class ActLockConfig : BasicConfig
{
    [SerializeField][FormerlySerializedAs("unlockStatus")] protected UnlockStatus _unlockStatus;
    public UnlockStatus UnlockStatus
    {
        get => _unlockStatus;
        set
        {
            _unlockStatus = value;
            // Fires even when the new value equals the old one, because no comparison is made.
            UnlockStatusChanged?.Invoke();
        }
    }
    public event System.Action UnlockStatusChanged;

    [SerializeField] public bool IsForbidden;

    public Act Act => Entity as Act;

    public List<Act> prerequisites = new List<Act>(); 

    public bool CanBeUnlocked()
    {
        // An empty prerequisite list passes; otherwise every prerequisite act must be complete.
        return UnlockStatus == UnlockStatus.locked && !IsForbidden && (!prerequisites.Any() || !prerequisites.Any(x => !x.isComplete));
    }

    public IEnumerator Unlock()
    {
        UnlockStatus = UnlockStatus.unlocking;
        Act.Rider.Animator.SetTrigger("Unlock");
        WorldManager.instance.LevelChanged.Invoke();
        yield return TimingManager.instance.WaitForSeconds(1.6f);
        UnlockStatus = UnlockStatus.unlocked;
        Act.SoundConfig?.Play("unlocked");
    }
}
