/*
 * Provides the clickable interface of a module-station happening, reaching the station through the
 * superordinate representation's represented object. Start points the canvas at the event screen
 * camera. It also subscribes animator and button updates to the happening's status and to the
 * rack's composition. Clicks are forwarded to the station, and OnDestroy removes the listeners.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class HappeningStationPhysicalUserInterface : UIElement, ISubordinateUI, IHasAnimator
{    
    [FormerlySerializedAs("superordinateRepresentation")] [SerializeField] private BasicVisual _superordinateRepresentation;
    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;
    public Happening Happening => RepresentedObject as Happening;
    /// <summary>
    /// The cast yields null for any happening whose specificity is not a module station.
    /// </summary>
    public HappeningSpecificityModuleStation Station => Happening.specificity as HappeningSpecificityModuleStation;
    
    [SerializeField] private Button _button;
    
    public Canvas canvas;
    
    [SerializeField] private Animator animator;
    public Animator Animator => animator;

    public override void Start()
    {
        base.Start();
        canvas.worldCamera = ScreenManager.instance.eventScreenRight.screenCamera;
        Happening.statusChanged.AddListener(ExchangeValuesWithAnimator);
        // The button is refreshed only on status changes, not at start, so it keeps its authored
        // state until the first change.
        Happening.statusChanged.AddListener(UpdateButton);
        Station.ModuleRack.moduleCompositionChanged.AddListener(ExchangeValuesWithAnimator);
        if (Animator)
        {
            Animator.keepAnimatorStateOnDisable = true;
        }
        ExchangeValuesWithAnimator();
    }

    public override void Click()
    {
        base.Click();
        Station.Click();
    }
    
    public void ExchangeValuesWithAnimator()
    {
        Animator.SetBool("conditionMet", Station.IsModulePlaced());
        Animator.SetInteger("stationStatus", (int)Station.Status);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        Happening.statusChanged.RemoveListener(ExchangeValuesWithAnimator);
        Happening.statusChanged.RemoveListener(UpdateButton);
        Station.ModuleRack.moduleCompositionChanged.RemoveListener(ExchangeValuesWithAnimator);
    }

    private void UpdateButton()
    {
        // The button is clickable only while the station is ready to use.
        _button.interactable = Station.Status == HappeningStationStatus.readyToUse; 
    }
}
