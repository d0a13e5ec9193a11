/*
 * Builds a tutorial-stat sequence and, when the tutorial manager is valid, hands it the reflected
 * property named by statName.
 */
using UnityEngine;

public class ActionElementRaiseTutorialStats : ActionElementQueuedSubsequence {
    public string statName;

    public override BasicSequence InstantiateSequence() {
        var gameObject = new GameObject();
        var subsequence = gameObject.AddComponent<ActionElementSequenceRaiseTutorialStats>();
        subsequence.Source = this;
        // Without a valid manager the property stays unset; GetProperty also yields null for an
        // unknown name.
        if (TutorialManager.IsInstanceValid) {
            subsequence.property = TutorialManager.instance.GetType().GetProperty(statName);
        }
        return subsequence;
    }
}
