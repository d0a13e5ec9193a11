/*
 * Queues a plain ActionElementSequence and, on every instantiation, stores a fresh Random.value
 * between 0 and 1 in lastRandomValue.
 */
using UnityEngine;

public class ActionElementRandomValue : ActionElementQueuedSubsequence {
    public float lastRandomValue = 0f;

    public override BasicSequence InstantiateSequence() {
        var gameObject = new GameObject();
        var subsequence = gameObject.AddComponent<ActionElementSequence>();
        subsequence.Source = this;
        this.lastRandomValue = Random.value;
        return subsequence;
    }
}
