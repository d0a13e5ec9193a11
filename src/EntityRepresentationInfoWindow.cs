/*
 * A window for one represented entity, visible only while that entity is a combatant focused on
 * the modular screen. Start subscribes to focus changes and reparents the window under the modular
 * screen. Show and Hide switch the canvas on and off. OnDestroy unsubscribes and removes the
 * window from its representation config.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EntityRepresentationInfoWindow : BasicVisual, IRepresentation
{
    [SerializeField] protected RepresentationConfig representationConfig;
    public RepresentationConfig RepresentationConfig
    {
        get { return representationConfig; }
    }

    public Canvas canvas;
    public Transform layoutGroupStatusEffects;
    public Transform layoutGroupSkills;
    
    public IRepresentable RepresentedObject
    {
        get { return RepresentationConfig.IRepresentable; }
    }
    
    public override bool IsVisible()
    {
        // Both the type test and the reference comparison with the focused combatant must hold, so
        // a non-combatant is never visible.
        return RepresentedObject is ICombatant && ModularScreen.instance.focusConfig.Focusing == (RepresentedObject as ICombatant);
    }
    
    public override void Show()
    {
        base.Show();
        canvas.gameObject.SetActive(true);

        // Input selection moves to the first skill entry, but only when at least one exists and it
        // carries a Selectable.
        if (layoutGroupSkills.childCount > 0 && layoutGroupSkills.GetChild(0).TryGetComponent(out Selectable selectable))
        {
            BasicManager<InputManager>.instance.GameInputController.ForceSelection(selectable);
        }
    }
    
    public override void Hide()
    {
        base.Hide();
        canvas.gameObject.SetActive(false);
    }

    public override void Start()
    {
        base.Start(); 
        ModularScreen.instance.focusConfig.FocusChanged += RefreshVisibility;    
        
        // Position and scale are reset after reparenting so the window sits at the modular
        // screen's origin at unit scale.
        transform.SetParent(ModularScreen.instance.transform);    
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
    }
    
    public override void OnDestroy()
    {
        base.OnDestroy();

        ModularScreen.instance.focusConfig.FocusChanged -= RefreshVisibility;
        RemoveFromRepresentations();
    }

    public void RemoveFromRepresentations()
    {
        RepresentationConfig.RemoveRepresentation(this);
    }
}
