/*
 * Power-source wiring: returning zero ends the base class's upstream distance recursion.
 */
using UnityEngine;

public class ModuleWiringConfigSource : ModuleWiringConfig
{
    public override int GetDistanceFromPowerSource()
    {
        return 0;
    }
}
