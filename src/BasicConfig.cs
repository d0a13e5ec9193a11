/*
 * Base for config components, holding a serialized entity reference that is exposed for reading
 * only.
 */
using UnityEngine;
using UnityEngine.Serialization;

public abstract class BasicConfig : Basic
{
    [SerializeField, FormerlySerializedAs("entity")] protected Basic _entity;

    public Basic Entity
    {
        get
        {
            return _entity;
        }
    }
}
