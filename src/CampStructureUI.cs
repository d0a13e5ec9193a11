/*
 * Physical representation of a camp structure that drives its Animator and toggles extra objects
 * by unlock state. ExchangeValuesWithAnimator writes four booleans: isMouseOver from selection,
 * isForbidden from illegal scope, and isLocked from locked status. It sets canBeUnlocked when the
 * current sequence is a camp visit whose downpayment is allowed. RefreshGameObjects activates the
 * listed objects only for an unlocked structure during a camp visit. Both run at Start, on level
 * sequence changes and on unlock status changes; selection, plasma and camp unlock events refresh
 * only the animator values.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class CampStructureUI : RepresentationPhysical, IHasAnimator, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] protected Animator animator;
    public Animator Animator => animator;
    public CampStructure CampStructure => RepresentedObject as CampStructure;
    [SerializeField] private List<GameObject> _objectsToActivateIfUnlocked = new List<GameObject>();
    private CampStructureUnlockController UnlockController => CampStructure.UnlockController;
    
    public override void Start()
    {
        base.Start();
        RepresentationConfig.SelectionChanged.AddListener(ExchangeValuesWithAnimator);
        UnlockController.UnlockStatusChanged += RefreshGameObjects;
        UnlockController.UnlockStatusChanged += ExchangeValuesWithAnimator;
        BasicManager<SequenceQueue>.instance.LevelSequenceChanged.AddListener(OnLevelSequenceChanged);
        BasicManager<EconomyManager>.instance.PlasmaAmountChanged += ExchangeValuesWithAnimator;
        CampStructure.Camp.StructureUnlocked.AddListener(ExchangeValuesWithAnimator);
        RefreshGameObjects();
        // Keeps the animator's state when the object is disabled, so it is not reset if the object
        // is disabled and enabled again.
        Animator.keepAnimatorStateOnDisable = true;
        ExchangeValuesWithAnimator();
    }
    
    private void OnLevelSequenceChanged(LevelSequence oldSequence, LevelSequence newSequence)
    {
        RefreshGameObjects();
        ExchangeValuesWithAnimator();
    }
    
    private void RefreshGameObjects()
    {
        foreach (var gameObject in _objectsToActivateIfUnlocked)
        {
            // Example: an unlocked structure outside a camp visit still has these objects
            // deactivated.
            gameObject.SetActive(UnlockController.UnlockStatus == UnlockStatus.unlocked && BasicManager<SequenceQueue>.instance.CurrentLevelSequence is LevelSequenceCampVisit);
        }
    }
    
    public void ExchangeValuesWithAnimator()
    {
        // These string names must match the parameters defined in the Animator controller.
        Animator.SetBool("isMouseOver", RepresentationConfig.IsSelected);
        Animator.SetBool("isForbidden", !CampStructure.Configuration.IsLegalInScope);
        Animator.SetBool("isLocked", UnlockController.UnlockStatus == UnlockStatus.locked);
        Animator.SetBool("canBeUnlocked", BasicManager<SequenceQueue>.instance.CurrentLevelSequence is LevelSequenceCampVisit _sequence && UnlockController.AllowsDownpayment(_sequence));
    }
    
    public override void OnDestroy()
    {
        base.OnDestroy();
        RepresentationConfig?.SelectionChanged.RemoveListener(ExchangeValuesWithAnimator);
        if (UnlockController != null)
        {
            UnlockController.UnlockStatusChanged -= RefreshGameObjects;
            UnlockController.UnlockStatusChanged -= ExchangeValuesWithAnimator;
        }
        if (BasicManager<SequenceQueue>.IsInstanceValid)
        {BasicManager<SequenceQueue>.instance.LevelSequenceChanged.RemoveListener(OnLevelSequenceChanged);}
        if (BasicManager<EconomyManager>.IsInstanceValid)
        {BasicManager<EconomyManager>.instance.PlasmaAmountChanged -= ExchangeValuesWithAnimator;}
        CampStructure?.Camp?.StructureUnlocked.RemoveListener(ExchangeValuesWithAnimator);
    }
}
