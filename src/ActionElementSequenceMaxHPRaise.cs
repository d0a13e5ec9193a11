/*
 * Adds a configured value to a referenced character's base maximum HP and calls RefreshMaxHP so
 * the effective maximum follows the new base. The step then waits one frame.
 */
using System.Collections;
using UnityEngine;

public class ActionElementSequenceMaxHPRaise : ActionElementSequence
{
    public Basic targetReference;
    [SerializeField] protected HPConfig hpConfig;
    [SerializeField] public ValueObject valueObject;
    protected override IEnumerator Content()
    {
        name = "Max HP Raise Sequence ";
        hpConfig = ((targetReference as IObjectReference).GetReference(this) as Character).HPConfig;
        hpConfig.baseMaxHP.Value += valueObject.Value;
        hpConfig.RefreshMaxHP();

        yield return null;
    }
}
