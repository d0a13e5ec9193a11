/*
 * Info box tied to a representation config. Pointer enter and pointer exit both raise the config's
 * SelectionChanged event, so listeners such as TooltipStatusEffectCharacters re-check their
 * visibility. When destroyed, the box removes itself from the config's representations.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Codecks;

public class UIInfoBox : UIElement, IRepresentation
{
    [SerializeField] protected RepresentationConfig representationConfig;

    public RepresentationConfig RepresentationConfig => representationConfig;

    public IRepresentable RepresentedObject => RepresentationConfig.IRepresentable;


    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        // The event carries no arguments, so listeners read the current selection state rather
        // than anything passed to them.
        RepresentationConfig.SelectionChanged.Invoke(); 
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        RepresentationConfig.SelectionChanged.Invoke();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        RemoveFromRepresentations();
    }
    
    public void RemoveFromRepresentations()
    {
        RepresentationConfig.RemoveRepresentation(this);
    }
}
