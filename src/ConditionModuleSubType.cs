/*
 * Checks whether a module's configuration lists _checkForType among its additional types; its
 * primary type is not checked. The module is the target reference, used directly or resolved, or
 * else the injected module. The type is marked obsolete, and OnEnable logs an error for each
 * enabled instance.
 */
using System.Collections.Generic;
using FMODUnity;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.Serialization;

[System.Obsolete("Use ConditionModuleType instead")]
public class ConditionModuleSubType : Condition
{
    public Basic targetReference;

    [SerializeField]
    private ModuleType _checkForType;

    public void OnEnable()
    {
	    Debug.LogError("ConditionModuleSubType is deprecated, use ConditionModuleType instead", this);
    }

    public List<string> checkForSubTypes = new List<string>();

    public override bool Met(BasicSequence sequence, Basic injectedObject = null)
    {
        Module targetedModule = null;

        // The reference takes priority over the injected object. A reference of any other type
        // fails without looking at the injected object.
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
                Debug.LogWarning("[ConditionModuleInBackpack] Module reference is neither a module nor an IObjectReference");
                return false;
			}

        }
        else if (injectedObject && injectedObject is Module module)
        {
            targetedModule = module;
        }
        else
        {
            Debug.LogWarning("[ConditionModuleInBackpack] Has Neither injected nor referenced target");
            return false;
        }

        // A module whose primary type matches still fails here.
        return targetedModule.Configuration.AdditionalTypes.Contains(_checkForType);
    }
}
