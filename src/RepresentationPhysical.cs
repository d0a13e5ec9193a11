/*
 * Physical, pointer-driven view of a represented object, reached through its representation
 * config. Pointer enter and exit fire the config's SelectionChanged event, and this view listens
 * to that event to play a hover sound while the config reports a selection. A click plays a click
 * sound and forwards the click to the represented object when it implements IClickable. On destroy
 * the view stops listening and removes itself from the config's representations.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

public class RepresentationPhysical : BasicVisual, IRepresentation, IHasFMODSound
{
    public Transform worldMessageAnchor;

    [SerializeField]
    public RepresentationConfig representationConfig;

    public RepresentationConfig RepresentationConfig => representationConfig;

    public IRepresentable RepresentedObject => this.RepresentationConfig.IRepresentable;

    public FMODSoundConfig fmodSoundConfig;
    public FMODSoundConfig SoundConfig => fmodSoundConfig;


    public override void Start()
    {
        base.Start();

        // Unity object truthiness: a missing or destroyed config skips the subscription, and each
        // later use repeats the same check.
        if (this.RepresentationConfig)
        {
            this.RepresentationConfig.SelectionChanged.AddListener(OnSelectionChanged);
        }
    }

    public override void Click()
    {
        SoundConfig?.Play("click");
        if ((RepresentedObject as IClickable) != null)
        {
            (RepresentedObject as IClickable).Click();
        }
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        if (this.RepresentationConfig)
        {
            // Fires the config's event directly, so every listener on the config re-evaluates
            // selection on pointer entry and exit.
            this.RepresentationConfig.SelectionChanged.Invoke();
        }
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        if (this.RepresentationConfig)
        {
            this.RepresentationConfig.SelectionChanged.Invoke();
        }
    }

    private void OnSelectionChanged()
    {
        if (RepresentationConfig && RepresentationConfig.IsSelected)
        {
            SoundConfig?.Play("hover");
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        if (this.RepresentationConfig)
        {
            this.RepresentationConfig.SelectionChanged.RemoveListener(OnSelectionChanged);
        }
        RemoveFromRepresentations();
    }

    public void RemoveFromRepresentations()
    {
        if (this.RepresentationConfig != null)
        {
            this.RepresentationConfig.RemoveRepresentation(this);
        }
    }
}
