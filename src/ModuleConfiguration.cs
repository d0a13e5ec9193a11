/*
 * Asset holding a module's design data: its types, preferred socket height, purposes, archetypes,
 * drop group, drop slots, listed status effects and unlock rules. Type checks go through
 * HasPrimaryOrAdditionalType. CanBeDropped compares the asset's earliest legal scope with the
 * scope manager's current module scope, then asks the progression manager whether the asset is
 * locked.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

[CreateAssetMenu(fileName = "ModuleConfiguration", menuName = "Example Studio/Modules/Module Configuration")]
public class ModuleConfiguration : EntityConfiguration
{
    [Header("Type Information")]
    [FormerlySerializedAs("purpose")]
    public ModuleIcon moduleIcon;
    [FormerlySerializedAs("primaryType")]
    public ModuleType PrimaryType;
    [FormerlySerializedAs("additionalTypes")]
    public List<ModuleType> AdditionalTypes = new List<ModuleType>();
    public ModuleSocketPlacement.PreferedPositionVertical PreferedSocketVertical;
    public List<Purpose> Purposes = new List<Purpose>();
    public List<ModuleBuildArchetype> Archetypes = new List<ModuleBuildArchetype>();
    public ModuleDropGroup DropGroup;
    public List<StatusEffectConfig> IllegalStatusEffects = new List<StatusEffectConfig>();
    /// <summary>
    /// Matches either the primary type or any entry of AdditionalTypes, so callers need not check
    /// both.
    /// </summary>
    public bool HasPrimaryOrAdditionalType(ModuleType type)
    {
        return PrimaryType == type || AdditionalTypes.Contains(type);
    }

    [Header("Unlock Information")]
    [SerializeField]
    [FormerlySerializedAs("earliestLegalScope")]
    public GameScope _earliestLegalScope;
    [TextArea(10, 15)]
    public string ModuleXMLToSpawnIfUnlocked;
    private bool IsLegal => _earliestLegalScope <= BasicManager<ScopeManager>.instance.ModuleScope;
    /// <summary>
    /// Legal scope is always required. After that, either the all-unlocked mode or a not-locked
    /// answer from progression is enough.
    /// </summary>
    public bool CanBeDropped => IsLegal && (BasicManager<ScopeManager>.instance.UnlockMode == UnlockMode.AllUnlocked || !BasicManager<ProgressionManager>.instance.IsLocked(this));


    [Header("Drop Information")]
    [FormerlySerializedAs("dropSlots")]
    public List<ModuleDropSlot> DropSlots = new List<ModuleDropSlot>();
}
