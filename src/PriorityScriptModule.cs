/*
 * Priority script tied to a module. Start only logs a warning when none is set and leaves the
 * component active.
 */
using UnityEngine;
using UnityEngine.Serialization;

public abstract class PriorityScriptModule : PriorityScriptAbstract
{
    public void Start()
    {
        if (!_module)
        {
            Debug.LogWarning("[PriorityScriptModule] No module set", this);
        }
    }
    [SerializeField]
    [FormerlySerializedAs("module")]
    protected Module _module;
}
