/*
 * Places a happening's physical representation under the event screen's root and keeps its
 * animator in step with the happening. Start reparents the object and subscribes
 * ExchangeValuesWithAnimator to selection changes, status changes and, for module stations, rack
 * composition changes. It then pushes the current values once. OnDestroy removes the same
 * listeners. Only module-station happenings write animator parameters.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

public class HappeningRepresentationPhysical : RepresentationPhysical, IHasAnimator
{
    public Happening Happening => RepresentedObject as Happening;
    
    [SerializeField] private Animator animator;
    public Animator Animator => animator;

    public override void Start()
    {
        base.Start();

        // Without the screen manager there is no parent to attach to, so setup stops here and no
        // listeners are added.
        if (!ScreenManager.instance) { Debug.LogError("ScreenManager.instance is null"); return;}
        
        SetToEventScreen();
        
        RepresentationConfig.SelectionChanged.AddListener(ExchangeValuesWithAnimator);
        Happening.statusChanged.AddListener(ExchangeValuesWithAnimator);
        if (Happening.specificity is HappeningSpecificityModuleStation happeningSpecificityModuleStation)
        {
            // A change in the rack's modules is forwarded as a status change of the happening, so
            // other status listeners also react to it.
            happeningSpecificityModuleStation.ModuleRack.moduleCompositionChanged.AddListener(Happening.statusChanged.Invoke);
            happeningSpecificityModuleStation.ModuleRack.moduleCompositionChanged.AddListener(ExchangeValuesWithAnimator);
        }
        // Keeps the animator's parameters and state while the object is disabled, so the values
        // pushed here survive being hidden.
        Animator.keepAnimatorStateOnDisable = true;
        ExchangeValuesWithAnimator();
    }
    
    private void SetToEventScreen()
    {
        transform.SetParent(ScreenManager.instance.eventScreenRight.EventRoot.transform);
        transform.localScale = Vector3.one;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.Euler(Vector3.zero);
    }
    
    public void ExchangeValuesWithAnimator()
    {
        if (Happening.specificity is HappeningSpecificityModuleStation happeningSpecificityModuleStation)
        {
            Animator.SetInteger("stationStatus", (int)happeningSpecificityModuleStation.Status);
            // conditionMet is optional and is set only on controllers that declare that parameter.
            if (Animator.parameters.Any((x) => x.name == "conditionMet"))
            {
                Animator.SetBool("conditionMet", happeningSpecificityModuleStation.IsModulePlaced());
            }
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        RepresentationConfig.SelectionChanged.RemoveListener(ExchangeValuesWithAnimator);
        Happening?.statusChanged.RemoveListener(ExchangeValuesWithAnimator);
        if (Happening.specificity is HappeningSpecificityModuleStation happeningSpecificityModuleStation)
        {
            happeningSpecificityModuleStation.ModuleRack.moduleCompositionChanged.RemoveListener(Happening.statusChanged.Invoke);
            happeningSpecificityModuleStation.ModuleRack.moduleCompositionChanged.RemoveListener(ExchangeValuesWithAnimator);
        }
    }
}
