/*
 * Drives a module's charm for overload: outside battle it always shows, and in battle it needs
 * proper-activation wiring and neither cooldown nor out-of-order. It tints the charm when an
 * overload is impending. Start binds visibility to status, battle and wiring events, binds
 * RefreshColor to sequencing, battle, turn, sequence-queue and wiring events, then paints once.
 * OnDestroy unbinds each listener where its owner still exists.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class StatusEffectCharmSpecificityModuleOverload : StatusEffectCharmSpecificity
{
    [SerializeField] private StatusEffectConfig _statusEffectCrust;
    [SerializeField] private StatusEffectConfig _statusEffectCooldown;
    [SerializeField] private StatusEffectConfig _statusEffectOutOfOrder;
    [SerializeField, FormerlySerializedAs("colorRegular")] private Color _colorRegular;
    /// <summary>
    /// The serialized data under the old shock-impending name loads into this cooldown colour.
    /// </summary>
    [SerializeField, FormerlySerializedAs("colorShockImpending")] private Color _colorCooldownImpending;
    public Module Module => StatusEffect.AttachedTo as Module;
    public override bool IsVisible()
    {

        // Visibility uses the proper-activation wiring check, while IsOverloadImpending uses the
        // any-action check.
        return
            //no current battle, always render charm
            (!BasicManager<BattleManager>.instance.CurrentBattle)
            //in battle with good wiring
            || (BasicManager<BattleManager>.instance.CurrentBattle && Module != null && Module.ModuleWiring.IsSufficientlyWiredForProperActivation()
            //not on cooldown
            && !Module.StatusEffectBucket.HasStatusEffect(_statusEffectCooldown)
            //not out of order
            && !Module.StatusEffectBucket.HasStatusEffect(_statusEffectOutOfOrder)
            );

    }

    /// <summary>
    /// True only while the owner's turn is on the go, the module is wired for any action, it has
    /// not finished acting this turn, and it has no crust; any other case returns false.
    /// </summary>
    private bool IsOverloadImpending()
    {
        if (Module)
        {
            if (Module.Owner() is ICombatant combatant && combatant.TurnSystem.IsOnTheGo)
            {
                return Module.ModuleWiring.IsSufficientlyWiredForAnyAction() && !Module.ModuleAbility.HasFinishedActingThisTurn && !Module.StatusEffectBucket.HasStatusEffect(_statusEffectCrust);
            }
        }
        return false;
    }

    public override void Start()
    {
        base.Start();

        // This status listener is attached through StatusEffect.AttachedTo, but the lines after it
        // go through Module, so Start still needs a Module attachment.
        StatusEffect.AttachedTo.StatusEffectBucket.statusChanged.AddListener(charm.RefreshVisibility);
        BasicManager<BattleManager>.instance.BattleChanged.AddListener(charm.RefreshVisibility);
        Module.ModuleWiring.wiringChanged.AddListener(charm.RefreshVisibility);

        Module.ModuleAbility.sequencingStatusChanged.AddListener(RefreshColor);
        BasicManager<BattleManager>.instance.BattleChanged.AddListener(RefreshColor);
        BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(RefreshColor);
        // Start needs the sequence queue to exist, because each sequence change recolours the
        // charm.
        BasicManager<SequenceQueue>.instance.SequenceChanged.AddListener(RefreshColor);
        Module.ModuleWiring.wiringChanged.AddListener(RefreshColor);
        RefreshColor();
    }

    /// <summary>
    /// Protected, so derived classes can call it to repaint with the same rule.
    /// </summary>
    protected void RefreshColor()
    {
        if (IsOverloadImpending())
        {
            charm.image.color = _colorCooldownImpending;
        }
        else
        {
            charm.image.color = _colorRegular;
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // The null-conditionals let this removal run even when the effect or its attachment is
        // already gone.
        StatusEffect?.AttachedTo?.StatusEffectBucket.statusChanged.RemoveListener(charm.RefreshVisibility);
        if (Module)
        {
            Module.ModuleWiring?.wiringChanged.RemoveListener(charm.RefreshVisibility);
            Module.ModuleAbility?.sequencingStatusChanged.RemoveListener(RefreshColor);
            Module.ModuleWiring?.wiringChanged.RemoveListener(RefreshColor);
        }
        if (BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance.BattleChanged.RemoveListener(charm.RefreshVisibility);
            BasicManager<BattleManager>.instance.BattleChanged.RemoveListener(RefreshColor);
            BasicManager<BattleManager>.instance.CurrentTurnChanged.RemoveListener(RefreshColor);
        }
        // The sequence-queue listener is removed only while that singleton is still valid.
        if (BasicManager<SequenceQueue>.IsInstanceValid)
        {
            BasicManager<SequenceQueue>.instance.SequenceChanged.RemoveListener(RefreshColor);
        }
    }
}
