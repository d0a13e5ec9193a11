/*
 * Colours a crust charm to signal an impending decrust, on a module owned by a combatant whose
 * turn is on the go and which is wired enough for any action. The charm is always visible. Start
 * hooks RefreshColor to status, battle, turn, sequence, wiring and sequencing events and applies
 * the colour once; OnDestroy unhooks them.
 */
using UnityEngine;
using UnityEngine.UI;
public class StatusEffectCharmSpecificityModuleCrust : StatusEffectCharmSpecificity
{
    public Color colorRegular;
    public Color colorDecrustImpending;
    public Module Module()
    {
        return StatusEffect.AttachedTo as Module;
    }

    public override bool IsVisible()
    {
        return true;
    }

    /// <summary>
    /// The result is false when the effect is not on a module or the owner is not a combatant;
    /// otherwise wiring decides it once the turn system is on the go.
    /// </summary>
    protected bool IsDecrustImpending()
    {
        if (Module())
        {
            if (Module().Owner() is ICombatant combatant)
            {
                if (combatant.TurnSystem.IsOnTheGo)
                {
                    return Module().ModuleWiring.IsSufficientlyWiredForAnyAction();
                }
            }
        }
        return false;
    }

    public override void Start()
    {
        base.Start();
        // AttachedTo and Module() are used here without checks, so Start expects the effect to be
        // attached to a module.
        StatusEffect.AttachedTo.StatusEffectBucket.statusChanged.AddListener(RefreshColor);
        BasicManager<BattleManager>.instance.BattleChanged.AddListener(RefreshColor);
        Module().ModuleWiring.wiringChanged.AddListener(RefreshColor);
        Module().ModuleAbility.sequencingStatusChanged.AddListener(RefreshColor);

        BasicManager<BattleManager>.instance.BattleChanged.AddListener(RefreshColor);
        BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(RefreshColor);
        BasicManager<SequenceQueue>.instance.SequenceChanged.AddListener(RefreshColor);
        Module().ModuleWiring.wiringChanged.AddListener(RefreshColor);
        // The colour is applied immediately so the charm is correct before the first event.
        RefreshColor();
    }
    protected void RefreshColor()
    {
        if (IsDecrustImpending())
        {
            charm.image.color = colorDecrustImpending;
        }
        else
        {
            charm.image.color = colorRegular;
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // The null-conditional chain lets teardown proceed when the effect or its attachment is
        // gone.
        StatusEffect?.AttachedTo?.StatusEffectBucket.statusChanged.RemoveListener(RefreshColor);
        if (BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance.BattleChanged.RemoveListener(RefreshColor);
            BasicManager<BattleManager>.instance.CurrentTurnChanged.RemoveListener(RefreshColor);
        }
        if (BasicManager<SequenceQueue>.IsInstanceValid)
        {
            BasicManager<SequenceQueue>.instance.SequenceChanged.RemoveListener(RefreshColor);
        }
        if (Module() != null)
        {
            Module().ModuleWiring?.wiringChanged.RemoveListener(RefreshColor);
            Module().ModuleAbility?.sequencingStatusChanged.RemoveListener(RefreshColor);
        }
    }
}
