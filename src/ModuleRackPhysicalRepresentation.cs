/*
 * Base physical view of a module rack. On Start it hooks focus changes to visibility and to
 * ExchangeValuesWithAnimator, hooks rack live-state changes to the animator exchange, and syncs
 * once; OnDestroy unhooks these and calls RemoveFromRepresentations.
 */
using System.Collections.Generic;
using UnityEngine;
public class ModuleRackPhysicalRepresentation : RepresentationPhysical, IHasAnimator, IRepresentation
{
    [SerializeField]
    protected ModuleRack moduleRack;
    [SerializeField]
    private Animator animator;
    public List<SocketModuleRepresentationPhysical> sockets = new List<SocketModuleRepresentationPhysical>();
    public IHasModuleRack IHasModuleRack => ModuleRack.Owner;

    public ModuleRack ModuleRack => moduleRack;

    public Animator Animator => animator;

    public override void Start()
    {
        base.Start();
        ModularScreen.instance.focusConfig.FocusChanged += RefreshVisibility;
        ModularScreen.instance.focusConfig.FocusChanged += ExchangeValuesWithAnimator;
        ModuleRack.rackLiveStateChanged.AddListener(ExchangeValuesWithAnimator);
        if ((bool)Animator)
        {
            // Keeps the animator's state when the object is disabled, so hiding and showing the
            // rack does not reset its animation.
            Animator.keepAnimatorStateOnDisable = true;
        }
        ExchangeValuesWithAnimator();
    }

    /// <summary>
    /// Empty hook; subclasses override it to push rack state into the animator.
    /// </summary>
    public virtual void ExchangeValuesWithAnimator()
    {
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if ((bool)ModularScreen.instance)
        {
            ModularScreen.instance.focusConfig.FocusChanged -= RefreshVisibility;
            ModularScreen.instance.focusConfig.FocusChanged -= ExchangeValuesWithAnimator;
        }
        ModuleRack.rackLiveStateChanged.RemoveListener(ExchangeValuesWithAnimator);
        RemoveFromRepresentations();
    }
}
