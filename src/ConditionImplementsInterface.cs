/*
 * Tests whether a resolved target's runtime type implements an interface named by a serialized
 * string, preferring the injected object over the stored reference.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

public class ConditionImplementsInterface : Condition
{
    [SerializeField] [FormerlySerializedAs("targetReference")]
    private Basic _objectReference;
    [SerializeField]
    private string interfaceString;
    
    [SerializeField]
    private Basic _lastTarget;

    public override bool Met(BasicSequence sequence, Basic injectedObject = null)
  {
    // Cleared first so the serialized field reflects only this call's target, even when Met exits
    // early.
    _lastTarget = null;
    // Ensure target exists
    if (!injectedObject && !_objectReference)
    {
      Debug.LogWarning(ToString() + ": has neither injected nor referenced target", this);
      return false;
    }

    // Set as target reference, injection gets priority
    if (injectedObject)
    {
      _lastTarget = injectedObject;
    }

    else if (_objectReference)
    {
      _lastTarget = _objectReference;
    }

    // Resolve recursively, should cover PlayerCharacter -> Basic
    while (_lastTarget is IObjectReference basic)
    {
      _lastTarget = basic.GetReference(sequence);
    }

    if (!_lastTarget)
    {
      Debug.LogWarning(ToString() + ": has no target", this);
      return false;
    }

    // Type.GetType returns null for a name it cannot resolve, and Contains finds no null among the
    // interfaces, so an unresolvable name makes the result false.
    Type interfaceType = Type.GetType(interfaceString);
    return _lastTarget.GetType().GetInterfaces().Contains(interfaceType);
  }
}
