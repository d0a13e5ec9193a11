/*
 * Checks whether a module has a given type, either as its configuration's primary type or among
 * its additional types. The module is targetReference, used directly or through IObjectReference,
 * or else an injected Module.
 */
using FMODUnity;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.Serialization;

public class ConditionModuleType : Condition
{
    public Basic targetReference;

    [SerializeField]
    private ModuleType _checkForType;
    
    /// <summary>
    /// Logs an error when no type is assigned, so unset assets show up as soon as the component is
    /// enabled.
    /// </summary>
    public void OnEnable()
    {
	    if (!_checkForType)
	    {
		    Debug.LogError("ConditionModuleType has no type set", this);
	    }
    }
    public override bool Met(BasicSequence sequence, Basic injectedObject = null)
    {
        Module targetedModule = null;

        // A set reference is used even when a module is injected. A reference of any other kind
        // fails.
        if(targetReference)
        {
            if(targetReference is Module reference)
            {
                targetedModule = reference;
            }
            else if (targetReference is IObjectReference)
            {
                targetedModule = (targetReference as IObjectReference).GetReference(sequence) as Module;
            }
			else
			{
                Debug.LogWarning("[ConditionModuleInBackpack] Module reference is neither a module nor an IObjectReference", this);
                return false;
			}

        }
        else if (injectedObject && injectedObject is Module module)
        {
            targetedModule = module;
        }
        else
        {
            Debug.LogWarning("[ConditionModuleInBackpack] Has Neither injected nor referenced target", this);
            return false;
        }

		// The primary type is checked first, then Contains on AdditionalTypes covers the secondary
		// types.
		return targetedModule.Configuration.PrimaryType == _checkForType ||
		       targetedModule.Configuration.AdditionalTypes.Contains(_checkForType);
    }
}
