/*
 * Clickable switch on a module's physical representation that toggles the module's ability and
 * mirrors the toggle state into the animator's isSwitchedOn flag. A click calls TryToggle, then
 * starts each command of the on or off list, chosen by the state after the attempt. Dropping onto
 * the switch while a reposition operation is in progress aims that operation at the module's
 * socket. The capsule collider is on only while the module sits in a socket of a rack owned by a
 * player character, and is rechecked whenever the module changes rack.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

public class ModulePhysicalRepresentationToggle : BasicVisual, ISubordinateUI, IHasAnimator, IHasFMODSound, IDropHandler
{

    [FormerlySerializedAs("superordinateRepresentation")]
    [SerializeField]
    private BasicVisual _superordinateRepresentation;
    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;

    /// <summary>
    /// Must be assigned; Start, Click and OnDestroy dereference it without a null check.
    /// </summary>
    [FormerlySerializedAs("abilityConfig")]
    public ModuleAbilityWithToggle _abilityWithToggle;

    [SerializeField]
    private Animator animator;
    public Animator Animator => animator;

    [SerializeField]
    private FMODSoundConfig fmodSoundConfig;
    public FMODSoundConfig SoundConfig => fmodSoundConfig;

    /// <summary>
    /// Commands started after a click that leaves the ability on; the off list runs otherwise.
    /// </summary>
    [SerializeField]
    private List<AnimationCommand> _animationsOnToggleOn = new List<AnimationCommand>();

    [SerializeField]
    private List<AnimationCommand> _animationsOnToggleOff = new List<AnimationCommand>();

    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;
    private Module Module => RepresentedObject as Module;

    [SerializeField]
    private CapsuleCollider capsuleCollider;

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        SoundConfig?.Play("hover");
        // Refreshes the animator after the base class has handled the hover change.
        ExchangeValuesWithAnimator();
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);

        ExchangeValuesWithAnimator();
    }

    public override void Start()
    {
        base.Start();

        SuperordinateRepresentation.RepresentationConfig.SelectionChanged.AddListener(ExchangeValuesWithAnimator);
        _abilityWithToggle.toggled.AddListener(ExchangeValuesWithAnimator);
        Module.SocketPlacement.ChangedRack.AddListener(OnRackChange);
        // Keeps the switch's animator state across disable and re-enable, so a switched-on toggle
        // does not fall back to its default state.
        Animator.keepAnimatorStateOnDisable = true;
        // Sets the initial collider and animator state, because no rack change or toggle event has
        // fired yet.
        RefreshCollider();
        ExchangeValuesWithAnimator();
    }

    public override void Click()
    {
        base.Click();
        _abilityWithToggle.TryToggle();
        // Runs after TryToggle, so a refused toggle plays the list for the unchanged state.
        PlayAnimations();
    }

    private void PlayAnimations()
    {
        if (_abilityWithToggle.IsToggledOn)
        {
            foreach (var animationCommand in _animationsOnToggleOn)
            {
                // Each command is started as its own coroutine with a null argument, so the
                // commands in a list run side by side rather than one after another.
                StartCoroutine(animationCommand.Execute(null));
            }
        }
        else
        {
            foreach (var animationCommand in _animationsOnToggleOff)
            {
                StartCoroutine(animationCommand.Execute(null));
            }
        }
    }

    public void OnDrop(PointerEventData eventData)
    {
        // With no reposition in progress, the drop is ignored.
        if (ModularScreen.instance.repositionController.CurrentRepositionOperation == null)
        {
            return;
        }
        var operation = ModularScreen.instance.repositionController.CurrentRepositionOperation;
        // A drop on this switch counts as a drop on the socket its module occupies.
        // CancelCurrentRepositionOperation is then called whatever TryExecute did.
        operation.TargetSocket = Module.SocketPlacement.Socket;
        operation.TryExecute();
        ModularScreen.instance.repositionController.CancelCurrentRepositionOperation();
    }

    public void ExchangeValuesWithAnimator()
    {
        Animator.SetBool("isSwitchedOn", _abilityWithToggle.IsToggledOn);
    }

    private void OnRackChange(ModuleRack oldRack, ModuleRack newRack)
    {
        ExchangeValuesWithAnimator();
        RefreshCollider();
    }
    
    protected void RefreshCollider()
    {
        // The socket check uses Unity object truthiness, so Rack is read only when a socket
        // exists. Example: a module socketed in a rack owned by anything other than a
        // PlayerCharacter gets a disabled collider.
        if (Module.SocketPlacement.Socket && Module.SocketPlacement.Rack.Owner is PlayerCharacter)
        {
            capsuleCollider.enabled = true;
        }
        else
        {
            capsuleCollider.enabled = false;
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        // Selection removal tolerates missing references, but the toggle and module accesses
        // assume both still exist.
        SuperordinateRepresentation?.RepresentationConfig?.SelectionChanged.RemoveListener(ExchangeValuesWithAnimator);
        _abilityWithToggle.toggled.RemoveListener(ExchangeValuesWithAnimator);
        Module.SocketPlacement.ChangedRack.RemoveListener(OnRackChange);
    }
}
