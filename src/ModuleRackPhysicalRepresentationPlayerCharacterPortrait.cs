/*
 * Tints the portrait of the combatant represented by its superordinate visual. It is bright when
 * no battle is current, when the battle is over, or when the current turn belongs to this
 * combatant, and muted otherwise. The color is recomputed on battle, turn and ability query
 * changes and once at Start.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class ModuleRackPhysicalRepresentationPlayerCharacterPortrait : BasicIcon, ISubordinateUI
{
    [FormerlySerializedAs("superordinateRepresentation")] [SerializeField] private BasicVisual _superordinateRepresentation;
    [SerializeField] private Color colorBright;
    [SerializeField] private Color colorMuted;

    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;
    private ICombatant Combatant => RepresentedObject as ICombatant;
    
    protected bool IsBright()
    {
        // Example: during a running battle on an enemy's turn, no clause holds and the portrait
        // turns muted. Once that battle reports IsOver, it turns bright again on the next refresh.
        return !BasicManager<BattleManager>.instance.CurrentBattle
            || BasicManager<BattleManager>.instance.CurrentBattle.IsOver()
            || (BasicManager<BattleManager>.instance.CurrentTurn() && BasicManager<BattleManager>.instance.CurrentTurn().Combatant == Combatant);
    }
    
    public override void Start()
    {
        base.Start();
        BasicManager<BattleManager>.instance.BattleChanged.AddListener(RefreshColor);
        BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(RefreshColor);
        BasicManager<SequenceQueue>.instance.AbilityQueryChanged.AddListener(RefreshColor);
        RefreshColor();
    }
    
    protected void RefreshColor()
    {
        if (IsBright())
        {
            image.color = colorBright;
        }
        else
        {
            image.color = colorMuted;
        }
    }
    
    public override void OnDestroy()
    {
        base.OnDestroy();
        // Listeners are removed only from managers that are still valid during teardown.
        if (BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance.BattleChanged.RemoveListener(RefreshColor);
            BasicManager<BattleManager>.instance.CurrentTurnChanged.RemoveListener(RefreshColor);
        }
        if (BasicManager<SequenceQueue>.IsInstanceValid)
        {
            BasicManager<SequenceQueue>.instance?.AbilityQueryChanged.RemoveListener(RefreshColor);
        }
    }
}
