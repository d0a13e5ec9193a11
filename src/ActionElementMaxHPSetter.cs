using UnityEngine;

/// <summary>
/// Spawns the same setter step as the HP setter, fed with this block's target and charge.
/// </summary>
public class ActionElementMaxHPSetter : ActionElementQueuedSubsequence
{
    public Basic targetReference;
    public Basic chargeReference;

    public override BasicSequence InstantiateSequence()
    {
        GameObject gameObject = new GameObject();

        ActionElementSequenceHPSetter actionElement = gameObject.AddComponent<ActionElementSequenceHPSetter>();
        actionElement.Source = this;
        actionElement.targetReference = targetReference;
        actionElement.chargeReference = chargeReference;

        return actionElement;
    }

}
