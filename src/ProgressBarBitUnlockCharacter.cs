/*
 * Pip of a character unlock progress bar that mirrors its powered state into the animator and
 * plays an unlock sound when that state flips. It checks again on every progression change,
 * subscribing in Start and removing the listener in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressBarBitUnlockCharacter : UIElement, IHasAnimator
{
    #region Properties

    public Animator Animator => animator; 
    
    #endregion

    #region Fields

    public SelectionScreenSelectorUnlockBarCharacter progressBar;

    [SerializeField]
    private Animator animator;
    
    public FMODSoundConfig fMODSoundConfig;

    [SerializeField]
    protected bool isPowered = default;
    
    #endregion

    #region Methods

    public FMODSoundConfig SoundConfig()
    {
        return fMODSoundConfig;
    }

    #endregion
    
    #region Lifecycle

    public override void Start()
    {
        base.Start();
        BasicManager<ProgressionManager>.instance.progressionChanged.AddListener(ExchangeValuesWithAnimator);
        if (Animator)
            Animator.keepAnimatorStateOnDisable = true;
        ExchangeValuesWithAnimator();
    }

    protected bool IsPowered()
    {
        return true;
    }

    public void ExchangeValuesWithAnimator()
    {
        bool wasPowered = isPowered;
        isPowered = IsPowered();
        // play unlock sound
        if (wasPowered != isPowered)
        {
            if (BasicManager<Game>.instance.GamePhase == GamePhase.characterSelection || BasicManager<Game>.instance.GamePhase == GamePhase.afterRun)
            {
                SoundConfig().Play("unlock");
            }
        }
        // Unpowered bit indicator
        Animator.SetBool("isPowered", isPowered);
    }

    #endregion

    #region Teardown

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (BasicManager<ProgressionManager>.IsInstanceValid)
        {
            BasicManager<ProgressionManager>.instance.progressionChanged.RemoveListener(ExchangeValuesWithAnimator);
        }
    }

    #endregion
}
