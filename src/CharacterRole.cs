/*
 * Empty asset type whose instances serve as role tags on characters.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CharacterRole", menuName = "BrataVia/Game/Character Role")]
public class CharacterRole : ScriptableObject
{
}
