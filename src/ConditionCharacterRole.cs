/*
 * Checks whether a Character has targetedRole among its configuration's roles. The Character is
 * the injected object, or else it is resolved from targetReference.
 */
using System.Linq;
using UnityEngine;

public class ConditionCharacterRole : Condition
{
    public Basic targetReference;

    [SerializeField]
    private CharacterRole targetedRole;
    /// <summary>
    /// Only an IObjectReference in targetReference yields a result. Any other value, including a
    /// Character assigned directly, gives null.
    /// </summary>
    protected Basic GetReference(BasicSequence sequence, Basic injectedObject)
    {
        if(targetReference is IObjectReference)
        {
            return (targetReference as IObjectReference).GetReference(sequence);
        }

        return null;
    }
	
    public void OnValidate()
    {
        if (targetedRole == null)
        {
            Debug.LogWarning("no targetedRole set", this);
        }

    }

    public override bool Met(BasicSequence sequence, Basic injectedObject = null)
    {
        Basic target = null;

        // An injected object takes priority over the reference.
        if (injectedObject != null)
        {
            target = injectedObject;
        }
        else
        {
            target = GetReference(sequence, injectedObject);
		}

        if(target == null)
        {
            Debug.LogError(this.name + " did not find target");
            return false;
        }

        // A target that is not a Character and an unset role both end in the same error log and a
        // false result.
        if(target is Character && targetedRole != null)
        {
            return (target as Character).CharacterConfiguration.Roles.Contains(targetedRole);

        }
        else
        {
            Debug.LogError(target + " is not Character");
            return false;
        }
    }

}
