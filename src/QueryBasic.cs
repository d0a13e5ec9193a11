/*
 * Base for queries that edit the current turn's move to execute. Setting `HasSelected` to true
 * calls the overridable `Selected` hook; `Cancel` finishes the query that way too.
 */
using UnityEngine;

public abstract class QueryBasic : ActionElementSequence
{
    [SerializeField]
    protected bool _hasSelected = false;

    /// <summary>
    /// Reads and writes the turn's `MoveToExecute`, so a query's result goes straight into that
    /// turn.
    /// </summary>
    public AbilityInstruction AbilityInstruction 
    { 
        get => (SequenceTree as SequenceTreeBattle).turn.MoveToExecute;
        set => (SequenceTree as SequenceTreeBattle).turn.MoveToExecute = value;
    }
    
    public bool HasSelected {
        get => _hasSelected;
        set {
            _hasSelected = value;

            if(_hasSelected) {
                Selected();
            }
        }
    }

    public override void Start() {
        base.Start();
        name = "Basic Query";
    }

    public virtual void Submit() {

    }
    public virtual void Selected() {

    }
    /// <summary>
    /// Cancelling marks the query as selected and therefore also runs `Selected`; subclasses must
    /// tell the two apart themselves.
    /// </summary>
    public void Cancel() {
        HasSelected = true;
    }
}
