/*
 * Shows a cursor on the portrait only while the current turn belongs to the represented combatant
 * and no tutorial window is open. Listeners are attached in OnEnable and detached in OnDisable, so
 * turn and ability query changes are followed only while the object is enabled. OnEnable refreshes
 * at once to catch state that changed while it was disabled.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class ModuleRackPhysicalRepresentationPlayerCharacterPortraitCursor : BasicIcon, ISubordinateUI
{
    [FormerlySerializedAs("superordinateRepresentation")] [SerializeField] private BasicVisual _superordinateRepresentation;
    
    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;
    private ICombatant Combatant => RepresentedObject as ICombatant;
    
    public override bool IsVisible()
    {
        // Example: with no current turn the first clause fails and the cursor hides. On this
        // combatant's turn it shows, unless a tutorial window is open. With no tutorial manager,
        // the tutorial clause holds.
        return BasicManager<BattleManager>.instance.CurrentTurn()
               && BasicManager<BattleManager>.instance.CurrentTurn().Combatant == Combatant
               && (!BasicManager<TutorialManager>.IsInstanceValid || !BasicManager<TutorialManager>.instance.IsTutorialWindowOpen());
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        
        if (BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(RefreshVisibility);
        }
        
        if (BasicManager<SequenceQueue>.IsInstanceValid)
        {
            BasicManager<SequenceQueue>.instance.AbilityQueryChanged.AddListener(RefreshVisibility);
        }
        // Immediate refresh so the cursor is correct as soon as it is enabled.
        RefreshVisibility();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        
        if (BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance.CurrentTurnChanged.RemoveListener(RefreshVisibility);
        }
        
        if (BasicManager<SequenceQueue>.IsInstanceValid)
        {
            BasicManager<SequenceQueue>.instance.AbilityQueryChanged.RemoveListener(RefreshVisibility);
        }
    }
}
