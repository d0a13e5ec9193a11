/*
 * Fire add-on that sets the animator's WillBeRemoved flag when the fire on a module is about to go
 * out. It recomputes the flag through the parent visual when the battle or current turn changes,
 * when the module's wiring or status effects change, when the module moves rack, and when its
 * toggle ability toggles. OnDestroy removes each listener, guarding against a missing battle
 * manager or module.
 */
using UnityEngine;

public class StatusEffectPhysicalVFXSpecificityModuleFire : StatusEffectPhysicalVFXSpecificity
{
    public Module Module => this.StatusEffect.AttachedTo as Module;
    [SerializeField]
    private StatusEffectConfig _statusEffectCrust;

    public bool IsExtinguishImpending()
    {
        if (this.Module)
        {
            ICombatant combatant = this.Module.Owner() as ICombatant;
            // Removal is impending only on the owner's active turn, when the module is wired
            // enough to act and has not begun acting; a crust effect then prevents it. Example:
            // active turn, enough wiring, no action yet and no crust gives true; adding crust
            // gives false.
            if (combatant != null && combatant.TurnSystem.IsOnTheGo && this.Module.ModuleWiring.IsSufficientlyWiredForAnyAction() && !this.Module.ModuleAbility.HasBegunActingThisTurn)
            {
                return !this.Module.StatusEffectBucket.HasStatusEffect(_statusEffectCrust);
            }
        }
        return false;
    }

    public override void Start()
    {
        base.Start();
        BasicManager<BattleManager>.instance.BattleChanged.AddListener(_vfx.ExchangeValuesWithAnimator);
        BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(_vfx.ExchangeValuesWithAnimator);
        Module.ModuleWiring.wiringChanged.AddListener(_vfx.ExchangeValuesWithAnimator);
        Module.SocketPlacement.ChangedRack.AddListener(OnRackChange);
        Module.StatusEffectBucket.statusChanged.AddListener(_vfx.ExchangeValuesWithAnimator);
        if (Module.ModuleAbility is ModuleAbilityWithToggle abilityWithToggle)
        {
            abilityWithToggle.toggled.AddListener(_vfx.ExchangeValuesWithAnimator);
        }
    }

    private void OnRackChange(ModuleRack formerRack, ModuleRack newRack)
    {
        _vfx.ExchangeValuesWithAnimator();
    }

    public override void ExchangeValuesWithAnimator()
    {
        _vfx.Animator.SetBool("WillBeRemoved", IsExtinguishImpending());
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance.BattleChanged.RemoveListener(_vfx.ExchangeValuesWithAnimator);
            BasicManager<BattleManager>.instance.CurrentTurnChanged.RemoveListener(_vfx.ExchangeValuesWithAnimator);
        }
        if (this.Module != null)
        {
            this.Module.ModuleWiring?.wiringChanged.RemoveListener(_vfx.ExchangeValuesWithAnimator);
            this.Module.SocketPlacement?.ChangedRack.RemoveListener(OnRackChange);
            this.Module.StatusEffectBucket.statusChanged.RemoveListener(_vfx.ExchangeValuesWithAnimator);
            // Unity truthiness also rejects a destroyed module that the plain null check above
            // lets through.
            if (this.Module)
            {
                if (Module.ModuleAbility is ModuleAbilityWithToggle abilityWithToggle)
                {
                    abilityWithToggle.toggled.RemoveListener(_vfx.ExchangeValuesWithAnimator);
                }
            }
        }
    }
}
