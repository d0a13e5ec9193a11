/*
 * Base visibility rule plugged into a ModuleUICharm: always visible, with empty Start and
 * OnDestroy hooks where subclasses subscribe and unsubscribe.
 */
using UnityEngine;

public class ModuleUICharmSpecificity : MonoBehaviour
{
    [SerializeField] protected ModuleUICharm Charm;

    protected Module Module => Charm.Module;

    public virtual bool IsVisible()
    {
        return true;
    }

    public virtual void Start()
    {
    }

    public virtual void OnDestroy()
    {
    }
}
