/*
 * Slider variant that measures progress of the progression manager's global module unlock
 * controller.
 */
using UnityEngine.Events;

public class UnlockSliderModulesGlobal : UnlockSliderModulesAbstract
{
    #region Properties

    public override BasicModuleUnlockController ModuleUnlockController => BasicManager<ProgressionManager>.instance.GlobalModuleUnlockController;

    #endregion

}
