/*
 * Empty ScriptableObject type whose assets are created from the editor's asset menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "StatusEffectType", menuName = "Zaltavel Computergrafik/Status Effects/Status Effect Type")]
public class StatusEffectType : ScriptableObject
{
}
