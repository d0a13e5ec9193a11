/*
 * Passes when a run is active and any module of the player squad, taken from Modules(true), has a
 * configuration name containing moduleCode.
 */
using FMODUnity;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class ConditionOwnsModuleWithCode : Condition
{
    public string moduleCode;

    public override bool Met(BasicSequence sequence, Basic injectedObject = null)
    {
        // With no current run the result is false. Matching is by substring, so a short code can
        // match several names.
        if (BasicManager<RunManager>.instance.currentRun && BasicManager<RunManager>.instance.currentRun.playerSquad.Modules(true).Any(m => m.Configuration.name.Contains(moduleCode)))
        {
            return true;
        }

        return false;
    }
}
