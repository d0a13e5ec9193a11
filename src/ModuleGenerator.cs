/*
 * Abstract base for generator modules; it adds no members of its own.
 */
using UnityEngine;

public abstract class ModuleGenerator : Module
{

}
