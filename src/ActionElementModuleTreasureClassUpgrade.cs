/*
 * Creates the treasure class upgrade step with only Source set and keeps the target and charge
 * references on this element.
 */
using UnityEngine;

public class ActionElementModuleTreasureClassUpgrade : ActionElementQueuedSubsequence
{
    public Basic targetSource;

    /// <summary>
    /// The tooltip says this should be an IChargeReference, but the field type does not enforce it.
    /// </summary>
    [UnityEngine.Tooltip("IChargeReference")][UnityEngine.Serialization.FormerlySerializedAs("chargeSource")] public Basic chargeReference;

    public override BasicSequence InstantiateSequence()
    {
        GameObject gameObject = new GameObject();

        ActionElementSequenceModuleTreasureClassUpgrade actionElement = gameObject.AddComponent<ActionElementSequenceModuleTreasureClassUpgrade>();
        actionElement.Source = this;

        return actionElement;
    }
}
