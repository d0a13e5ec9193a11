/*
 * Base for actions. It works out which rack object, action source and combatant an action belongs
 * to, trying its ActionBucket's entity first and then the serialized references. Along the way it
 * follows IObjectReference indirections and, for status effects, the object they are attached to.
 * It also holds timing, conditions and animation command lists. CanBeExecuted checks
 * ConditionConfig against the sequence, while QueueSubSequence and InstantiateSequence return null
 * here and are overridden by concrete actions such as Action.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public abstract class ActionAbstract : Basic, ISequenceSource, IHasConditions
{
    public ActionBucket actionBucket;
    public Basic rackObjectReference;
    public Basic combatantReference;
    public TimingSequence timingAction;
    
    [SerializeField] protected ConditionConfig conditionConfig;
    
    //Gamelogic
    public IActionSource ActionSource
    {
	    get
	    {
		    // The bucket's entity wins; if a bucket is set but its entity is not an IActionSource,
		    // the result is null and the rack object is not tried.
		    if(actionBucket)
		    {
			    return actionBucket.Entity as IActionSource;
		    }
		    else if(GetRackObject() != null)
		    {
			    return GetRackObject() as IActionSource;
		    }
		    else
		    {
			    return null;
		    }
	    }
    }

    public IRackObject GetRackObject()
    {
	    // Lookup order: the bucket entity as a rack object, then the rack object a status-effect
	    // entity is attached to, then rackObjectReference directly, then that reference resolved
	    // through IObjectReference.
	    if(actionBucket && actionBucket.Entity is IRackObject obj1)
	    {
		    return obj1;
	    }
	    else if (actionBucket && actionBucket.Entity is StatusEffect statusEffect && statusEffect.AttachedTo is IRackObject rackObject)
	    {
		    return rackObject;
	    }
	    
	    if(rackObjectReference && rackObjectReference is IRackObject obj2)
	    {
		    return obj2;
	    }
	    
	    if(rackObjectReference && rackObjectReference is IObjectReference reference)
	    {
		    // The reference is resolved with a null sequence, so this lookup gets no sequence
		    // context.
		    var obj = reference.GetReference(null);
		    if (obj is IRackObject rackObject1)
		    {
			    return rackObject1;
		    }
		    else if (obj is StatusEffect statusEffect && statusEffect.AttachedTo is IRackObject rackObjectReference)
		    {
			    return rackObjectReference;
		    }
			// Only this path warns; every other miss returns null without a log.
			Debug.LogWarning($"ActionAbstract {name} has no rackObject", this);
			return null;
	    }
	    return null;
    }

    public ICombatant Combatant
    {
	    get
	    {
		    // GetRackObject may be evaluated up to three times here, and the rack object's
		    // combatant takes priority over combatantReference.
		    if (GetRackObject() != null && GetRackObject().Combatant != null)
		    {
			    return GetRackObject().Combatant;
		    }

		    if (combatantReference && combatantReference is ICombatant c)
		    {
			    return c;
		    }
		    if(combatantReference && combatantReference is IObjectReference reference)
		    {
			    return reference.GetReference(null) as ICombatant;
		    }
		    // Reached whenever neither source yields a combatant, including a rack object that has
		    // no combatant while no reference is set.
		    Debug.LogWarning("Error getting combatant", this);
		    return null;
	    }
    }
    
    public List<AnimationCommand> animationCommandsOnStart = new List<AnimationCommand>();
    public List<AnimationCommand> animationCommandsOnEnd = new List<AnimationCommand>();

    public TimingSequence Timing => timingAction;
    public ConditionConfig ConditionConfig => conditionConfig;

    public virtual bool CanBeExecuted(ActionFactuality factuality, BasicSequence sequence)
	{
		// The factuality argument is ignored at this level, and ConditionConfig is used without a
		// null check.
		return this.ConditionConfig.Met(sequence);
    }
    
    public List<AnimationCommand> AnimationCommandsOnStart()
    {
	    return animationCommandsOnStart;
    }

    public List<AnimationCommand> AnimationCommandsOnEnd()
    {
	    return animationCommandsOnEnd;
    }
    
    public override string Name()
    {
	    // Reading Combatant logs a warning whenever none resolves, before the fallback to
	    // base.Name().
	    if(Combatant != null)
	    {
		    // GetRackObject can be null when the combatant came from combatantReference; the
		    // code is then left empty.
		    return $"{Combatant.CombatantConfiguration.Name} {GetRackObject()?.Code}";
	    }
	    return base.Name();
    }

	public virtual BasicSequence QueueSubSequence(BasicSequence parentSequence, Basic injectedObject = null)
	{
		// The default yields no sequence, so callers get null unless a subclass overrides this.
		return null;
    }

    public virtual BasicSequence InstantiateSequence()
    {
	    return null;
    }
}
