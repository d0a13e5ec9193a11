/*
 * Empty ScriptableObject asset type that can be created from the editor's asset menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ModuleBuildArchetype", menuName = "Zaltavel Computergrafik/Modules/Module Build Archetype")]
public class ModuleBuildArchetype : ScriptableObject
{
}
