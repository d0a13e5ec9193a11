/*
 * Abstract MonoBehaviour at the root of the hierarchy, giving each component a serialized id and
 * code plus overridable Unity lifecycle hooks. The hooks are empty virtuals, so subclasses
 * override them and call base, as Ability and BasicManager do. Name falls back to ToString.
 */
using UnityEngine;
using UnityEngine.Serialization;

public abstract class Basic : MonoBehaviour
{
    [SerializeField] protected int id = 0;
    public virtual int ID
    {
        get
        {
            return id;
        }
        set
        {
            id = value;
        }
    }

    [SerializeField, FormerlySerializedAs("code")] protected string _code;
    public string Code
    {
        get
        {
            return _code;
        }
        set
        {
            _code = value;
        }
    }

    protected virtual void OnEnable()
    {
    }

    public virtual void Awake()
    {
    }

    public virtual void Start()
    {
    }

    protected virtual void OnDisable()
    {
    }

    public virtual void OnDestroy()
    {
    }

    public virtual string Name()
    {
        return this.ToString();
    }
}
