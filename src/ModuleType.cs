/*
 * Empty asset used only as an identity that module configurations are compared against.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ModuleType", menuName = "Example Studio/Modules/Module Type")]
public class ModuleType : ScriptableObject
{

}
