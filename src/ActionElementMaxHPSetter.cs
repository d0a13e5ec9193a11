using UnityEngine;

/// <summary>
/// Spawns the max HP setter step, fed with this block's target and charge.
/// </summary>
public class ActionElementMaxHPSetter : ActionElementQueuedSubsequence
{
    public Basic targetReference;
    public Basic chargeReference;

    public override BasicSequence InstantiateSequence()
    {
        GameObject gameObject = new GameObject();

        ActionElementSequenceMaxHPSetter actionElement = gameObject.AddComponent<ActionElementSequenceMaxHPSetter>();
        actionElement.Source = this;
        actionElement.targetReference = targetReference;
        actionElement.chargeReference = chargeReference;

        return actionElement;
    }

}
