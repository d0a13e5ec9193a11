/*
 * Editor-creatable asset holding a chance to drop in a slot, 1 by default.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ModuleDropGroup", 
    menuName = "Example Studio/Loot/Module Drop Group")]
public class ModuleDropGroup : ScriptableObject
{
    public float ChanceToDropInSlot = 1f;
}
