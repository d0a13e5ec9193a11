/*
 * Generic singleton base. The first instance to Awake claims the static slot; otherwise instance
 * finds one with FindObjectOfType and caches it. Static fields exist separately for each T. Once
 * any instance of T is destroyed, an empty slot only produces a warning and null, with no further
 * search. IsInstanceValid checks the cached slot without starting a search.
 */
using UnityEngine;

public class BasicManager<T> : Basic where T : UnityEngine.Object
{
    private static bool _isDestroyed;

    private static T _instance;

    public static T instance
    {
        get
        {
            if (_instance == null)
            {
                if (_isDestroyed)
                {
                    Debug.LogWarning(string.Format("{0} instance has already been destroyed.", typeof(T)));
                    return _instance;
                }

                _instance = FindObjectOfType<T> ();
            }

            return _instance;
        }
    }

    public static bool IsInstanceValid
    {
        get
        {
            return _instance != null;
        }
    }

    public override void Awake()
    {
        if (_instance == null)
        {
            // Later instances leave the slot as it is, so the first one to wake stays the
            // singleton.
            _instance = this as T;
        }
        base.Awake();
    }

    public override void OnDestroy()
    {
        // This is set even when a duplicate that never claimed the slot is destroyed, and nothing
        // here resets it, so later lookups stop searching.
        _isDestroyed = true;
        base.OnDestroy();
    }
}
