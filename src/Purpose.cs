/*
 * Empty asset type; its instances differ only by identity.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Purpose", menuName = "Zaltavel Computergrafik/Game/Purpose")]
public class Purpose : ScriptableObject
{
}
