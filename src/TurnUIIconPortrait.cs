/*
 * Puts the combatant's portrait sprite on a turn icon, switching to the powered portrait while the
 * combatant has power. The combatant is read through the superordinate representation. The sprite
 * is set once on start and again on each power value change for combatants that have power.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

public class TurnUIIconPortrait : IconSpecificity, ISubordinateUI
{
    [FormerlySerializedAs("superordinateRepresentation")]
    [SerializeField]
    private BasicVisual _superordinateRepresentation;

    public IRepresentation SuperordinateRepresentation
    {
        get
        {
            return _superordinateRepresentation as IRepresentation;
        }
    }

    public IRepresentable RepresentedObject
    {
        get
        {
            return SuperordinateRepresentation.RepresentedObject;
        }
    }

    public ICombatant Combatant
    {
        get { return RepresentedObject as ICombatant; }
    }

    public TurnUI TurnUI
    {
        get { return SuperordinateRepresentation as TurnUI; }
    }

    public ITargetable Targetable
    {
        get { return Combatant as ITargetable; }
    }

    public override void Start()
    {
        base.Start();

        if (Combatant is IHasPowerConfig hasPowerConfig)
        {
            hasPowerConfig.PowerConfig.PowerValueChanged.AddListener(RefreshSprite);
        }

        RefreshSprite();
    }

    /// <summary>
    /// Uses the powered sprite only when the combatant has a power config, current power above zero
    /// and a powered sprite assigned; for example, power 3 without a powered sprite, or power 0,
    /// shows the regular portrait. With no combatant, the sprite is left as it is.
    /// </summary>
    protected void RefreshSprite()
    {
        if (Combatant == null)
        {
            return;
        }

        if (Combatant is IHasPowerConfig hasPowerConfig && hasPowerConfig.PowerConfig.CurrentPower > 0 && Combatant.CombatantConfiguration.SpritePortraitPowered != null)
        {
            _icon.image.sprite = Combatant.CombatantConfiguration.SpritePortraitPowered;
        }
        else
        {
            _icon.image.sprite = Combatant.CombatantConfiguration.SpritePortrait;
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        if (Combatant is IHasPowerConfig hasPowerConfig)
        {
            hasPowerConfig.PowerConfig.PowerValueChanged.RemoveListener(RefreshSprite);
        }
    }
}
