/*
 * Holds a jack reference, the jacks whose colors feed it and a set mode. It creates the setter
 * step on a new GameObject with only Source assigned.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActionElementJackColorSetter : ActionElementQueuedSubsequence
{
    public Basic jackReference;
    public List<Basic> jackReferencesForColor;
    public JackColorSetMode mode;

    public override BasicSequence InstantiateSequence()
    {
        GameObject gameObject = new GameObject();

        ActionElementSequenceJackColorSetter actionElement = gameObject.AddComponent<ActionElementSequenceJackColorSetter>();
        actionElement.Source = this;
        return actionElement;
    }

}
