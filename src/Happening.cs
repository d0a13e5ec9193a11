/*
 * A happening is an event object that a run enters and exits. Concrete behaviour is delegated to
 * an optional HappeningSpecificity, and the defaults apply when none is set. Enter marks it active
 * and switches the run into the happening phase. Exit also runs when the run ends; it reverses
 * that, marks its LevelSequenceHappening finished and destroys the object. Listeners of
 * statusChanged hear each change of CurrentlyActive.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class Happening : Basic, IRepresentable, IHasFMODSound, IClickable
{
    [SerializeField]
    protected RepresentationConfig representationConfig;

    public LevelSequence levelSequence;

    [SerializeField]
    protected bool _isCurrentlyActive;

    [SerializeField]
    private FMODSoundConfig fMODSoundConfig;

    public UnityEvent statusChanged = new UnityEvent();

    public HappeningSpecificity specificity;

    public RepresentationConfig RepresentationConfig
    {
        get { return representationConfig; }
    }

    public bool CurrentlyActive
    {
        get { return _isCurrentlyActive; }
        set
        {
            _isCurrentlyActive = value;
            // Fires on every assignment, even when the value does not change.
            statusChanged.Invoke();
        }
    }

    public FMODSoundConfig SoundConfig
    {
        get { return fMODSoundConfig; }
    }

    public virtual bool CanBeUsed()
    {
        // Without a specificity the happening can always be used and exited.
        return specificity == null || specificity.CanBeUsed();
    }

    public virtual bool CanBeExited()
    {
        return specificity == null || specificity.CanBeExited();
    }

    public override void Start()
    {
        base.Start();
        // Makes a happening that is still open when the run ends exit; the listener is removed
        // again in OnDestroy.
        BasicManager<RunManager>.instance.runEnded.AddListener(Exit);
    }

    public void Click()
    {
        if (specificity != null)
        {
            specificity.Click();
        }
    }
    #region Entry/Exit
    public virtual void Enter()
    {
        this.SoundConfig?.Play("enter");
        CurrentlyActive = true;
        BasicManager<RunManager>.instance.currentRun.RunPhase = RunPhase.happening;
        if (specificity != null)
        {
            specificity.Enter();
        }
    }

    public virtual void TryToExit()
    {

    }

    public virtual void Exit()
    {
        if (specificity != null)
        {
            specificity.Exit();
        }
        CurrentlyActive = false;
        LevelSequenceHappening levelSequenceHappening = levelSequence as LevelSequenceHappening;
        if (levelSequenceHappening != null)
        {
            levelSequenceHappening.Phase = SequencePhase.finished;
        }
        Destroy(this.gameObject);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // Skips unregistering when the RunManager instance is no longer valid.
        if (BasicManager<RunManager>.IsInstanceValid)
        {
            BasicManager<RunManager>.instance.runEnded.RemoveListener(Exit);
        }
    }
    #endregion Entry/Exit
}
