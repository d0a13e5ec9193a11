/*
 * Timeline element representing a TimeStep. It accepts pointer input only while the current
 * sequence is a time-step target query. Hover enter and exit fire the RepresentationConfig's
 * SelectionChanged, and enter plays the hover sound. A click plays the click sound and forwards to
 * the represented object as an IClickable. On destroy it unsubscribes from TargetQueryChanged and
 * removes itself from the config's representations.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TimelineTimeStepUI : UIElement, IRepresentation, IHasFMODSound, IPointerClickHandler
{
    [SerializeField]
    protected RepresentationConfig representationConfig;

    [SerializeField]
    private FMODSoundConfig fmodSoundConfig;

    public RepresentationConfig RepresentationConfig => representationConfig;
    public IRepresentable RepresentedObject => RepresentationConfig.IRepresentable;

    public TimeStep TimeStep() => RepresentedObject as TimeStep;

    public FMODSoundConfig SoundConfig => fmodSoundConfig;

    public override void Start()
    {
        base.Start();
        BasicManager<SequenceQueue>.instance.TargetQueryChanged.AddListener(RefreshInteractivity);
    }

    /// <summary>
    /// Clearing blocksRaycasts along with interactable lets pointer events pass through to elements
    /// behind while no time-step query is active.
    /// </summary>
    protected void RefreshInteractivity()
    {
        if (BasicManager<SequenceQueue>.instance.CurrentSequence is QueryTargetTimeStep)
        {
            canvasGroup.interactable = true;
            canvasGroup.blocksRaycasts = true;
        }
        else
        {
            canvasGroup.interactable = false;
            canvasGroup.blocksRaycasts = false;
        }
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        RepresentationConfig.SelectionChanged.Invoke();
        SoundConfig?.Play("hover");
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Click();
        SoundConfig?.Play("click");
        (RepresentedObject as IClickable).Click();
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        RepresentationConfig.SelectionChanged.Invoke();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (BasicManager<SequenceQueue>.IsInstanceValid)
        {
            BasicManager<SequenceQueue>.instance.TargetQueryChanged.RemoveListener(RefreshInteractivity);
        }
        RemoveFromRepresentations();
    }

    public void RemoveFromRepresentations()
    {
        RepresentationConfig.RemoveRepresentation(this);
    }
}
