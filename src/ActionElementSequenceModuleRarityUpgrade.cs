/*
 * Raises the rarity of a referenced module with one call to its trading component's UpgradeRarity,
 * after resolving the target from the element's source reference. The target must be a Module.
 */
using System.Collections;
using UnityEngine;

public class ActionElementSequenceModuleRarityUpgrade : ActionElementSequence
{
    [SerializeField] protected Module targetModule;

    public ActionElementModuleRarityUpgrade ActionElementRarityUpgrade { get { return ActionElement as ActionElementModuleRarityUpgrade; } }
    protected override IEnumerator Content()
    {
        name = "Upgrading Rarity Sequence";

        targetModule = (ActionElementRarityUpgrade.targetSource as IObjectReference).GetReference(this) as Module;
        targetModule.ModuleTrading.UpgradeRarity();
        yield return null;
    }
}
