/*
 * Keeps a timeline portrait in step with its combatant's power. The powered portrait is used while
 * power is above zero and one is assigned; otherwise the regular one is used. Start hooks
 * RefreshSprite to power changes only for combatants with a power config, and sets the sprite
 * once.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class TimelineCombatantIconPortrait : IconSpecificity, ISubordinateUI
{
    [FormerlySerializedAs("superordinateRepresentation")] [SerializeField]
    private BasicVisual _superordinateRepresentation;

    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;

    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;

    public ICombatant Combatant => RepresentedObject as ICombatant;

    public override void Start()
    {
        base.Start();
        if (Combatant is IHasPowerConfig)
            (Combatant as IHasPowerConfig).PowerConfig.PowerValueChanged.AddListener(RefreshSprite);
        RefreshSprite();
    }

    protected void RefreshSprite()
    {
        // With no combatant the current sprite stays in place.
        if (Combatant == null)
            return;
        
        // For example, power 2 with no powered sprite falls back to SpritePortrait, as does power
        // 0.
        if (Combatant is IHasPowerConfig && (Combatant as IHasPowerConfig).PowerConfig.CurrentPower > 0 && Combatant.CombatantConfiguration.SpritePortraitPowered != null)
            _icon.image.sprite = Combatant.CombatantConfiguration.SpritePortraitPowered;
        else
            _icon.image.sprite = Combatant.CombatantConfiguration.SpritePortrait;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (Combatant is IHasPowerConfig)
            (Combatant as IHasPowerConfig).PowerConfig.PowerValueChanged.RemoveListener(RefreshSprite);
    }
}
