/*
 * Creates the module rarity upgrade step with only Source set. targetSource stays on this element
 * and is not copied.
 */
using UnityEngine;

public class ActionElementModuleRarityUpgrade : ActionElementQueuedSubsequence
{
    public Basic targetSource;

    public override BasicSequence InstantiateSequence()
    {
        GameObject gameObject = new GameObject();

        ActionElementSequenceModuleRarityUpgrade actionElement = gameObject.AddComponent<ActionElementSequenceModuleRarityUpgrade>();
        actionElement.Source = this;

        return actionElement;
    }
}
