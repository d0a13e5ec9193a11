/*
 * Tints a module's charm with a dragging colour while the screen's reposition controller is moving
 * this very module, and with the regular colour otherwise. Visibility depends only on the tutorial
 * manager. Start binds recolouring to reposition changes and visibility to tutorial changes, and
 * OnDestroy unbinds both only where their owners still exist.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class StatusEffectCharmSpecificityModuleLock : StatusEffectCharmSpecificity
{
    [SerializeField, FormerlySerializedAs("colorRegular")] private Color _colorRegular;
    [SerializeField, FormerlySerializedAs("colorDragging")] private Color _colorDragging;

    public Module Module => StatusEffect.AttachedTo as Module;


    /// <summary>
    /// True only when a reposition operation is active and the operation's Module is the one this
    /// effect is attached to.
    /// </summary>
    bool IsRepositioning()
    {
        return (ModularScreen.instance.repositionController.CurrentRepositionOperation != null &&
        ModularScreen.instance.repositionController.CurrentRepositionOperation.Module == Module);
    }

    public override bool IsVisible()
    {
        // With no valid tutorial manager, the charm always shows; otherwise it follows that
        // manager's joined flag.
        return !BasicManager<TutorialManager>.IsInstanceValid || BasicManager<TutorialManager>.instance.hasSlopperJacksonJoined;
    }
    public override void Start()
    {
        base.Start();
        // Start paints no colour, so the image keeps its existing colour until the first
        // reposition change fires.
        ModularScreen.instance.repositionController.repositionOperationChanged.AddListener(RefreshCharmColor);
        if (BasicManager<TutorialManager>.IsInstanceValid)
        {
            BasicManager<TutorialManager>.instance.tutorialChanged.AddListener(charm.RefreshVisibility);
        }
    }

    void RefreshCharmColor()
    {
        if (IsRepositioning())
        {
            charm.image.color = _colorDragging;
        }
        else
        {
            charm.image.color = _colorRegular;
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // Checked so that teardown does not reach into a screen that has already been destroyed.
        if (ModularScreen.instance)
        {
            ModularScreen.instance.repositionController.repositionOperationChanged.RemoveListener(RefreshCharmColor);
        }
        if (BasicManager<TutorialManager>.IsInstanceValid)
        {
            BasicManager<TutorialManager>.instance.tutorialChanged.RemoveListener(charm.RefreshVisibility);
        }
    }
}
