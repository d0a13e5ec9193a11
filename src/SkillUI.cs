/*
 * Represents a skill as a UI element that moves itself into the skill layout group of its owner's
 * info window on Start. Pointer enter and exit, and focus changes on the modular screen, raise the
 * representation's SelectionChanged so that dependent visuals refresh. Clicks are forwarded to the
 * represented object.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public class SkillUI : UIElement, IRepresentation, IHasFMODSound
{
    [SerializeField] 
    protected RepresentationConfig representationConfig;
    public RepresentationConfig RepresentationConfig => representationConfig;
    public IRepresentable RepresentedObject => RepresentationConfig.IRepresentable;
    public Skill Skill => RepresentedObject as Skill;
    
    [SerializeField] 
    private FMODSoundConfig fmodSoundConfig;
    public FMODSoundConfig SoundConfig => fmodSoundConfig;

    public override void Start()
    {
        base.Start();
        // Renames the object to the configuration name plus " UI", so a configuration named Shield
        // gives "Shield UI".
        if (Skill && Skill.SkillConfiguration != null)
        {
            name = Skill.SkillConfiguration.name + " UI";
        }
        SetToLayoutGroup();

        ModularScreen.instance.focusConfig.FocusChanged += Unhighlight;
    }

    /// <summary>
    /// Returns the first info window among the combatant's representations, or null when it has
    /// none.
    /// </summary>
    private EntityRepresentationInfoWindow GetInfoWindow(ICombatant combatant) =>
        combatant.RepresentationConfig.Representations.FirstOrDefault(x =>
            x is EntityRepresentationInfoWindow) as EntityRepresentationInfoWindow;

    /// <summary>
    /// Acts only while the pointer was over this element, so a focus change clears a stale hover
    /// and announces it once.
    /// </summary>
    private void Unhighlight()
    {
        if (_isMouseOver)
        {
            _isMouseOver = false;
            RepresentationConfig.SelectionChanged.Invoke();
        }
    }
    
    private void SetToLayoutGroup()
    {
        // Requires the owner to have an info window. Local scale, position and rotation are reset
        // after reparenting, so the element sits at the group's origin with unit scale.
        transform.SetParent(GetInfoWindow(Skill.Owner).layoutGroupSkills.transform);
        transform.localScale = Vector3.one;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.Euler(Vector3.zero);
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        RepresentationConfig.SelectionChanged.Invoke();
        SoundConfig?.Play("hover");
    }

    public override void Click()
    {
        base.Click();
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
        RemoveFromRepresentations();
        
        // The screen may already be gone during teardown, so unsubscribing is skipped when no
        // instance exists.
        if(ModularScreen.instance) ModularScreen.instance.focusConfig.FocusChanged -= Unhighlight;
    }
    
    public void RemoveFromRepresentations()
    {
        RepresentationConfig.RemoveRepresentation(this);
    }
 
    
}
