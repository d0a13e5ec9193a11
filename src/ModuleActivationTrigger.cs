/*
 * Two sets of module activation trigger names, one for Begin and one for Performed.
 */
using System.Xml.Serialization;
using UnityEngine;

public enum ModuleActivationTriggersBegin
{
    fire, gravRecoil, gravVacuum, plasmaCombustion, pollution
}

public enum ModuleActivationTriggersPerformed
{
    cracked, malfunctioning, moduleLock, overload, selfEncrusting
}
