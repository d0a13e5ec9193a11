using System;

[Serializable]
public class ModuleFiringStruct // helpful to get reference for new sequence that is creating subsequences
{
    public Module Module;
    /// <summary>
    /// Fractional parts encode depth; see CalculateFiringOrderSequentialModules.
    /// </summary>
    public float WiringOrder;
    public int DistanceFromPowerSource;
    /// <summary>
    /// Lowered by one each time a tie is resolved in this module's favour.
    /// </summary>
    public int Priority;
    public AbilitySequence ModuleAbilitySequence;

    public ModuleFiringStruct(Module module)
    {
        Module = module;
        WiringOrder = 0f;
        DistanceFromPowerSource = module.ModuleWiring.GetDistanceFromPowerSource();
        Priority = 0;
        ModuleAbilitySequence = null;
    }
}
