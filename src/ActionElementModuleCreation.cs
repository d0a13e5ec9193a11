/*
 * Creates a module-building step from a serialized data file and remembers the module it produces.
 * InstantiateSequence deserializes the file, resolves the target rack, copies the payload flags
 * and subscribes to the step's ModuleCreated event. The event handler stores the new module, which
 * this element then returns for both live and projected lookups.
 */
using UnityEngine;
using VariableOutputAbilities;

public class ActionElementModuleCreation: ActionElementQueuedSubsequence, IObjectReference
{
    public Module lastCreatedModule;

    [UnityEngine.SerializeField][UnityEngine.Serialization.FormerlySerializedAs("moduleDataFile")] private TextAsset _moduleDataFile;

    [SerializeField][UnityEngine.Serialization.FormerlySerializedAs("rackTarget")] private Basic _targetRackReference;

    [Header("Payload")]
    [SerializeField] private bool _putIntoBackpackIfNoSpaceOnRack = false;
    [SerializeField][UnityEngine.Serialization.FormerlySerializedAs("dontTriggerCreationEvent")] private bool _dontTriggerCreationEvent = false;
    [SerializeField][UnityEngine.Serialization.FormerlySerializedAs("triggerOnGenerationMethod")] private bool _triggerOnGenerationMethod = false;

    public override void Start()
    {
        base.Start();

        // This only logs. InstantiateSequence reads _moduleDataFile.text without a check, so the
        // file must be assigned before any step is built.
        if (!_moduleDataFile)
        {
            Debug.LogError("Module Creation Action Element: " + this.name + " has a file name but no file. Please assign a file or clear the file name.", this);
        }       
    }

    public Basic GetProjectedReference(AbilityInstruction instruction, BasicSequence sequence)
    {
        return lastCreatedModule;
    }

    public System.Collections.Generic.List<Basic> GetTargets(BasicSequence sequence)
    {
        // The list holds exactly one entry, and that entry may be null.
        return new System.Collections.Generic.List<Basic>() { GetReference(sequence) };
    }

    public Basic GetReference(BasicSequence sequence)
    {
        return lastCreatedModule;
    }

    private void OnModuleCreation(Module module) 
    {
        lastCreatedModule = module;
    }

    public override BasicSequence InstantiateSequence()
    {
        GameObject gameObject = new GameObject();

        ActionElementSequenceModuleCreation actionElement = gameObject.AddComponent<ActionElementSequenceModuleCreation>();
        actionElement.Source = this;
        actionElement.ModuleData = DataObject.DeserializeFromText(_moduleDataFile.text, typeof(DataObjectModule)) as DataObjectModule;
        actionElement.TargetRack = GetTargetRack();
        actionElement.PutIntoBackpackIfNoSpaceOnRack = _putIntoBackpackIfNoSpaceOnRack;
        actionElement.DontTriggerCreationEvent = _dontTriggerCreationEvent;
        actionElement.TriggerOnGenerationMethod = _triggerOnGenerationMethod;
        // Each step that is built adds its own subscription, so whichever step reports a creation
        // last sets lastCreatedModule.
        actionElement.ModuleCreated += OnModuleCreation;

        return actionElement;
    }

    private ModuleRack GetTargetRack()
    {
        Basic reference = _targetRackReference;

        // References are resolved with no sequence until a non-reference is reached. A rack is
        // used directly, an object with a rack supplies that rack, and anything else gives null.
        while (reference is IObjectReference objectReference) 
        {
            reference = objectReference.GetReference(null);
        }

        if (reference is ModuleRack rack)
        {
            return rack;
        }

        if (reference is IHasModuleRack hasRack) 
        {
            return hasRack.ModuleRack;
        }

        return null;
    }
}
