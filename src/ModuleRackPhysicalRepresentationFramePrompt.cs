/*
 * Frame sprite on a rack that is visible only while the represented object is the combatant whose
 * turn it is; with no current turn it stays hidden. It listens for turn changes from OnEnable,
 * refreshes at once, and removes the listener in OnDestroy.
 */
using UnityEngine;
using UnityEngine.Serialization;
public class ModuleRackPhysicalRepresentationFramePrompt : BasicSprite, ISubordinateUI
{
    [FormerlySerializedAs("superordinateRepresentation")]
    [SerializeField]
    private BasicVisual _superordinateRepresentation;

    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;

    /// <summary>
    /// Goes through the serialized superordinate representation, which must be set and implement
    /// IRepresentation.
    /// </summary>
    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;

    private ICombatant Combatant => RepresentedObject as ICombatant;

    public override bool IsVisible()
    {
        if ((bool)BasicManager<BattleManager>.instance.CurrentTurn())
        {
            return BasicManager<BattleManager>.instance.CurrentTurn().Combatant == Combatant;
        }
        return false;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        if (BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(RefreshVisibility);
        }
        RefreshVisibility();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance.CurrentTurnChanged.RemoveListener(RefreshVisibility);
        }
    }
}
