/*
 * Module unlock pip that reads the progression manager's global module unlock controller.
 */
using UnityEngine;

public class ProgressBarBitUnlockModuleGlobal : ProgressBarBitUnlockModuleBasic, IHasAnimator
{

    #region Properties

    public override BasicModuleUnlockController ModuleUnlockController => BasicManager<ProgressionManager>.instance.GlobalModuleUnlockController;

    #endregion
}
