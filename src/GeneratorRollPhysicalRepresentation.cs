/*
 * Declares an empty subtype of GeneratorPhysicalRepresentation that adds no members or behaviour.
 */
using CodeControl;
using DG.Tweening;
using UnityEngine;

public class GeneratorRollPhysicalRepresentation : GeneratorPhysicalRepresentation
{
    
}
