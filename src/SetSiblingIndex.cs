/*
 * Moves this object to the set sibling index on Awake, also in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SetSiblingIndex : MonoBehaviour
{
    public int index;
    void Awake()
    {
        transform.SetSiblingIndex(index);
    }
}
