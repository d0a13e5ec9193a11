/*
 * Spawns an ActionElementSequenceAdvanceStorm and copies numberSource and invertValue onto it at
 * creation, so reassigning them here later leaves sequences that already exist unchanged.
 */
using UnityEngine;

public class ActionElementAdvanceStorm : ActionElementQueuedSubsequence
{
    public Basic numberSource;
    public bool invertValue;

    public override BasicSequence InstantiateSequence()
    {
        var gameObject = new GameObject();
        var commandSequence = gameObject.AddComponent<ActionElementSequenceAdvanceStorm>();
        commandSequence.Source = this;
        commandSequence.numberSource = numberSource;
        commandSequence.invertValue = invertValue;
        return commandSequence;
    }

}
