/*
 * Base for a module's jack configs, exposing the owning Module and answering false by default to
 * the wiring queries that subclasses override.
 */
using UnityEngine;
using UnityEngine.Events;

public abstract class ModuleJackConfig : BasicConfig 
{
    public Module Module
    {
        get { return Entity as Module; }
    }

    public virtual bool HasWiredJack {
        get {
            return false;
        }
    }

    public virtual bool HasJackThatIsNotWiredThrough() {
        return false;
    }

    public virtual bool HasDoubleJack() {
        return false;
    }
}
