/*
 * Time vault behaviour that opens exactly like the base, yielding one frame and doing nothing
 * more.
 */
using System.Collections;
using System.Collections.Generic;
using KoboldKit;
using UnityEngine;

public class CampStructureSpecificityTimeVault : CampStructureSpecificity
{
    public override IEnumerator Open(LevelSequenceCampVisit campVisit)
    {
        yield return StartCoroutine(base.Open(campVisit));
    }
}
