using System.Linq;
using UnityEngine;

/// <summary>
/// Condition checking whether a <see cref="Module"/> is being safeguarded
/// Will yield TRUE depending on the amount of safeguarding modules
/// </summary>
public class ConditionDurabilitySafeguarded : Condition
{
    /// <summary>
    /// Script reference object in referencing sequence
    /// </summary>
    public Basic moduleReference;

    /// <summary>
    /// The target module
    /// </summary>

    public Module Module(BasicSequence sequence)
    {
        // dereference the reference
        var reference_object = moduleReference as IObjectReference;
        return reference_object.GetReference(sequence) as Module;
    }

    /// <summary>
    /// Catch erros in initialization
    /// </summary>
    public override void Start()
    {
        base.Start();

        // warning upon faulty reference
        if (!moduleReference)
            Debug.LogError("Cond: Durability safeguarding, module ref. not set", this);
    }

    /// <summary>
    /// Each safeguarding module on the rack adds 0.33, so one gives about a 33% chance and three
    /// give 99%, never quite 100%.
    /// </summary>
    public override bool Met(BasicSequence sequence, Basic target = null)
    {
        // catch errors
        if(!moduleReference)
        {
            Debug.LogError("Cond: Durability safeguarding, module ref. not set", this);
            return false;
        }

        // initialize probability
        float probability = 0.0f;

        // enumerate safeguarding modules and add probability
        var safeguarding_modules = Module(sequence).SocketPlacement.Rack.Modules
            .Where(x => x.Configuration.name == "module-passivedurabilitysafeguarding");

        foreach (var safeguardingModule in safeguarding_modules)
        {
            probability += 0.33f;
        }

        // return true depending on probability
        return UnityEngine.Random.value < probability;
    }
}
