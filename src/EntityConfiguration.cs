/*
 * Empty ScriptableObject base for entity configuration assets; BuddyPreference refers to assets
 * through this type.
 */
using UnityEngine;

public class EntityConfiguration : ScriptableObject
{
}
