/*
 * Colours a rack's character-name label bright or muted. Outside a battle, or once the battle is
 * over, it is always bright; during a battle it is bright only while the represented object is the
 * combatant whose turn it is, and muted when there is no current turn. The colour is reapplied on
 * battle, turn and ability-query changes.
 */
using UnityEngine;
using UnityEngine.Serialization;
public class LocalizedDisplaySpecificityModuleRackCharacterName : LocalizedDisplaySpecificity, ISubordinateUI
{
    [FormerlySerializedAs("superordinateRepresentation")]
    [SerializeField]
    private BasicVisual _superordinateRepresentation;
    public Color colorBright;
    public Color colorMuted;

    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;

    /// <summary>
    /// Reads through the superordinate representation, so that serialized field must be set and
    /// implement IRepresentation or this throws.
    /// </summary>
    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;

    protected bool IsBright()
    {
        if (BasicManager<BattleManager>.instance.CurrentBattle && !BasicManager<BattleManager>.instance.CurrentBattle.IsOver())
        {
            if ((bool)BasicManager<BattleManager>.instance.CurrentTurn())
            {
                // The represented object is cast to ICombatant, so one that is not a combatant
                // compares as null.
                return BasicManager<BattleManager>.instance.CurrentTurn().Combatant == RepresentedObject as ICombatant;
            }
            return false;
        }
        return true;
    }

    protected void RefreshColor()
    {
        if (IsBright())
        {
            _localizedDisplay.display.color = colorBright;
        }
        else
        {
            _localizedDisplay.display.color = colorMuted;
        }
    }

    public override void Start()
    {
        base.Start();
        BasicManager<BattleManager>.instance.BattleChanged.AddListener(RefreshColor);
        BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(RefreshColor);
        BasicManager<SequenceQueue>.instance.AbilityQueryChanged.AddListener(RefreshColor);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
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
