/*
 * Loot socket add-on exposing an inspector-set locks-and-chains canvas and an outline object.
 */
using UnityEngine;

public class SocketModuleRepresentationPhysicalSpecificityLoot : SocketModuleRepresentationPhysicalSpecificity
{
    [field: SerializeField]
    public Canvas LocksAndChains { get; private set; }

    [field: SerializeField]
    public GameObject Outline { get; private set; }
}
