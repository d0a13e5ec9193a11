/*
 * Base for queries that settle on one serialized target instruction.
 */
using UnityEngine;


public abstract class QueryTargetSingle : QueryTarget
{
    [SerializeField]
    protected TargetQueryInstruction _instructionToExecute;
}
