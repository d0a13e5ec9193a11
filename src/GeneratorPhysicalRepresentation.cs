/*
 * Declares an empty subtype of ModulePhysicalRepresentation that adds no members or behaviour.
 */
using CodeControl;
using UnityEngine;

public class GeneratorPhysicalRepresentation : ModulePhysicalRepresentation
{
    
}
