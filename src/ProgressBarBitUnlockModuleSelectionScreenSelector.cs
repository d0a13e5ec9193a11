/*
 * Module unlock pip for the selection screen selector; it reads the assigned character's unlock
 * controller and exposes a serialized sound configuration.
 */
using UnityEngine;

public class ProgressBarBitUnlockModuleSelectionScreenSelector : ProgressBarBitUnlockModuleBasic, IHasAnimator, IHasFMODSound
{
    #region Fields

    [SerializeField]
    private FMODSoundConfig fMODSoundConfig;
    public PlayerCharacterConfiguration Character;

    #endregion

    #region Properties

    public FMODSoundConfig SoundConfig => fMODSoundConfig;
    public override BasicModuleUnlockController ModuleUnlockController => Character.ModuleUnlockController;

    #endregion
}
