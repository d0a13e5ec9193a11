/*
 * A serializable pair of an integer value and a float chance.
 */
using UnityEngine;


[System.Serializable]
public struct MutationChance {
    public int value;
    public float chance;
}
