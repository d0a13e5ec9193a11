using System.Collections.Generic;
using UnityEngine;

/// Attach this script to a ScriptableObject that should hold a collection of
/// instances at runtime. Imagine a Runtime Set of Collectibles that the player
/// can pick up. Examine the script below to see how to define this script with
/// any desired type or create your own Runtime Set classes
public abstract class RuntimeSet<T> : ScriptableObject
{
    /// <summary>
    /// Items are unique; adding a duplicate or removing a missing item logs an error and leaves the
    /// list as it was.
    /// </summary>
    protected readonly List<T> _items = new List<T>();

    public void AddItem(T item)
    {
        if (_items.Contains(item))
        {
            Debug.LogError("[RuntimeSet] Item has already been added.");
            return;
        }

        _items.Add(item);
    }

    public void RemoveItem(T item)
    {
        if (!_items.Remove(item))
        {
            Debug.LogError("[RuntimeSet] Failed to remove item.");
        }
    }

    public void Clear()
    {
        _items.Clear();
    }
}
