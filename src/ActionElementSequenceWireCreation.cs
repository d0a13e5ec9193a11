/*
 * Connects an output jack to an input jack with a newly spawned wire, with both jacks resolved
 * from the ActionElementWireCreation references. Any existing wire on either jack is destroyed
 * first, each destruction followed by a 0.1 second wait. The new wire is then plugged into both
 * ends, both modules are told their wiring changed, and the wire's length is computed. A missing
 * reference or a wrong jack type ends the sequence before anything is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActionElementSequenceWireCreation : ActionElementSequence
{
    public OutputJack outputJack;
    public InputJack inputJack;
    [SerializeField]
    protected Wire wire = null;

    public ActionElementWireCreation ActionElementWireCreation()
    {
        return ActionElement as ActionElementWireCreation;
    }
    public override void Start()
    {
        base.Start();
        name = "Wire Creation Sequence ";
    }
    protected override IEnumerator Content()
    {
        if(!ActionElementWireCreation().outputJackReference | !ActionElementWireCreation().inputJackReference)
        {
            Debug.LogError("[ActionElementSequenceWireCreation] Missing Jack Reference", this);
            yield break;
        }

        // Both references are resolved with a null sequence rather than with this one.
        outputJack = (ActionElementWireCreation().outputJackReference as IObjectReference).GetReference(null) as OutputJack;
        inputJack = (ActionElementWireCreation().inputJackReference as IObjectReference).GetReference(null) as InputJack;

        if (!outputJack | !inputJack)
        {
            Debug.LogError("[ActionElementSequenceWireCreation] invalid target grab or type cast", this);
            yield break;
        }

        // pluggingConfig holds a single Wire per jack, so the old wire is removed before the new
        // one is plugged in.
        if (inputJack.pluggingConfig.Wire)
        {
            Destroy(inputJack.pluggingConfig.Wire.gameObject);
            yield return BasicManager<TimingManager>.instance.WaitForSeconds(.1f);
        }

        if (outputJack.pluggingConfig.Wire)
        {
            Destroy(outputJack.pluggingConfig.Wire.gameObject);
            yield return BasicManager<TimingManager>.instance.WaitForSeconds(.1f);
        }

        // The new wire is spawned by the input jack's rack wiring config.
        wire = inputJack.ModuleRack.wiringConfig.SpawnWire();
        outputJack.pluggingConfig.PlugIn(wire);
        inputJack.pluggingConfig.PlugIn(wire);
        outputJack.Module.ModuleWiring.wiringChanged.Invoke();
        inputJack.Module.ModuleWiring.wiringChanged.Invoke();

        // The length is computed only after both ends are plugged in.
        wire.CalculateLength();

        if (Timing().beforeResolution > 0)
        {
            yield return StartCoroutine(BasicManager<TimingManager>.instance.WaitForSeconds(Timing().beforeResolution));
        }

        if (subSequences.Count > 0)
        {
            yield return StartCoroutine(ResolveSubsequences());
        }
    }
}
