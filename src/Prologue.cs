/*
 * Drives the prologue. On Start it hands its two screen halves to ScreenManager, switches to the
 * prologue layout and phase, and closes the title landscape. Submit and click advance the
 * animator, while cancel and the settings toggle skip straight to End, as does PrologueEnded when
 * the animator reaches its final state. End runs only once, guarded by _hasEnded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Prologue : Basic, IRepresentable, IHasAnimator, IHasFMODSound
{
    [SerializeField]
    protected RepresentationConfig representationConfig;
    public RepresentationConfig RepresentationConfig { get { return representationConfig; } }

    [SerializeField]
    private Animator animator;
    public Animator Animator { get { return animator; } }

    [SerializeField]
    private FMODSoundConfig soundConfig;
    public FMODSoundConfig SoundConfig
    {
        get { return soundConfig; }
    }

    [SerializeField]
    private ScreenHalf _leftScreen;
    [SerializeField]
    private ScreenHalf _rightScreen;

    [Header("Input")]
    [SerializeField]
    private InputActionButton _uiSubmitInputAction;
    [SerializeField]
    private InputActionButton _uiClickInputAction;
    [SerializeField]
    private InputActionButton _uiCancelInputAction;
    [SerializeField]
    private InputActionButton _toggleSettingsInputAction;

    private bool _hasEnded;

    public override void Start()
    {
        base.Start();

        // These halves are assigned before SetToLayout below, so ScreenManager already holds them
        // when the prologue layout is applied.
        BasicManager<ScreenManager>.instance.prologueScreenLeft = _leftScreen;
        BasicManager<ScreenManager>.instance.prologueScreenRight = _rightScreen;
        BasicManager<ScreenManager>.instance.SetToLayout(ScreenModeLeft.prologue, ScreenModeRight.prologue);
        BasicManager<Game>.instance.GamePhase = GamePhase.prologue;
        StartCoroutine(TitleLandscape.instance.StrikeClose());

        _uiSubmitInputAction.Performed += OnAdvance;
        _uiClickInputAction.Performed += OnAdvance;
        _uiCancelInputAction.Performed += OnCancel;
        _toggleSettingsInputAction.Performed += OnCancel;
    }

    /// <summary>
    /// Sets _hasEnded first so a later cancel or end state cannot start a second ending. The
    /// tutorial starts before the title and prologue scenes are unloaded.
    /// </summary>
    public IEnumerator End()
    {
        if (_hasEnded) yield break;
        _hasEnded = true;

        yield return BasicManager<Game>.instance.StartCoroutine(BasicManager<RunManager>.instance.NewTutorial());
        yield return BasicManager<SceneManager>.instance.StartCoroutine(BasicManager<SceneManager>.instance.UnloadScene("titlelandscape"));
        yield return BasicManager<SceneManager>.instance.StartCoroutine(BasicManager<SceneManager>.instance.UnloadScene("prologue"));
    }

    public void ExchangeValuesWithAnimator()
    {
       
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // Unsubscribing stops the shared input actions from calling back into this destroyed
        // prologue.
        _uiSubmitInputAction.Performed -= OnAdvance;
        _uiClickInputAction.Performed -= OnAdvance;
        _uiCancelInputAction.Performed -= OnCancel;
        _toggleSettingsInputAction.Performed -= OnCancel;
    }

    private void OnAdvance(InputActionButton inputAction)
    {
        // Each submit or click fires the Forward trigger; the animator controller decides what
        // that trigger advances.
        Animator.SetTrigger("Forward");
    }

    private void OnCancel(InputActionButton inputAction)
    {
        // End is hosted on Game rather than on this object, because End unloads this object's
        // scene and a coroutine stops with its host.
        if (!_hasEnded)
            BasicManager<Game>.instance.StartCoroutine(End());
    }
}
