/*
 * Asset listing, for one character, which modules unlock after how many successful runs;
 * CharacterModuleUnlockController reads it through the character's configuration.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "CharacterModuleUnlockTable", menuName = "Zaltavel Computergrafik/Progression/Character Module Unlock Table")]
public class CharacterModuleUnlockTable : ScriptableObject
{
    [UnityEngine.Serialization.FormerlySerializedAsAttribute("ModuleUnlocks")]
    public List<ModuleUnlockRequirement> ModuleUnlockRequirements = new List<ModuleUnlockRequirement>();
}
