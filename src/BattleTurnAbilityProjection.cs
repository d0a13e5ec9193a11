using UnityEngine;
using System.Linq;
using UnityEngine.Events;

/// <summary>
/// The moves (projection), which will be used, if turn is performed.
/// </summary>
public class BattleTurnAbilityProjection : MonoBehaviour
{
    #region Serialized Variables

    [SerializeField] [UnityEngine.Serialization.FormerlySerializedAs("battleTurn")]
    private BattleTurn _battleTurn;
    [SerializeField] private AIAbilityPickOperation _abilityPickOperation;
    [SerializeField] private AbilityInstruction _projectedAbilityInstruction;

    #endregion

    #region Properties

    public ICombatant Combatant => _battleTurn.Combatant;

    /// <summary>
    /// Projection Instruction of the enemy
    /// </summary>
    public AbilityInstruction ProjectedAbilityInstruction
    {
        get => _projectedAbilityInstruction;
        set
        {
            _projectedAbilityInstruction = value;

            // The timeline UI shows projections, so every new projection marks it for redraw.
            if (TimelineUI.Instance)
            {
                TimelineUI.Instance.SetDirty();
            }
        }
    }

    /// <summary>
    /// Projected Ability of the zombie.
    /// </summary>
    public Ability ProjectedAbility
    {
        get
        {
            // Null when there is no instruction or it carries no ability.
            if (ProjectedAbilityInstruction && ProjectedAbilityInstruction.Ability)
            {
                return ProjectedAbilityInstruction.Ability;
            }
            return null;
        }
    }

    #endregion

    /// <summary>
    /// Set callbacks to refresh projection during battle (attacked, debuffed, ...).
    /// Must be called in Start to be called after all other start updates (grids, ...)
    /// </summary>
    public void Start()
    {
        BasicManager<BattleManager>.instance.BattleCompositionChanged.AddListener(RefreshProjectedMove);

        // changes to our own modules also lead to refresh (e.g. nerf fire resistance from oil)
        var moduleRackUser = this.Combatant as IHasModuleRack;
        if (moduleRackUser != null)
        {
            moduleRackUser.ModuleRack.wiringConfig.rackWiringChanged.AddListener(RefreshProjectedMove);
        }
        
        // Only non-player combatants re-project after every resolved ability; player characters
        // refresh just on composition or wiring changes.
        if (!(Combatant is PlayerCharacter))
        {
            // this will also refresh projection after queries or other situations where instructions are out of turn 
            BasicManager<HookManager>.instance.afterAbility.AddListener(OnAfterAbility);
        }

        RefreshProjectedMove();
    }

    /// <summary>
    /// Refresh projected move after an ability is resolved
    /// </summary>
    protected void OnAfterAbility(AbilitySequence sequence)
    {
            // The returned instruction is stored, which updates
            // ProjectedAbilityInstruction and marks the timeline dirty.
            ProjectedAbilityInstruction = RefreshProjectedMove(ActionFactuality.projection);
    }

    /// <summary>
    /// Refresh projection
    /// </summary>
    public void RefreshProjectedMove()
    {
        ProjectedAbilityInstruction = RefreshProjectedMove(ActionFactuality.projection);
    }

    /// <summary>
    /// This method is to refresh the projection of the turn system. There, first, the battle sequence is created, if not existent. Then, the projected moves is reevaluated.
    /// Also refreshes timeline.
    /// </summary>
    public AbilityInstruction RefreshProjectedMove(ActionFactuality factuality = ActionFactuality.projection)
    {
        // Returns null when disabled or outside a battle sequence; through the setter this clears
        // the projection.
        if (!enabled || !BasicManager<BattleManager>.instance.CurrentBattleSequence)
            return null;

        // this is fast as we do not instaniate new instances, but returning a new instance of the already existing projection list
        _abilityPickOperation = new AIAbilityPickOperation(_battleTurn, BasicManager<BattleManager>.instance.CurrentBattleSequence, Combatant.TurnSystem.UpcomingTurn, Combatant.AbilityBucket().AllAbilities().ToList(), factuality);
        _abilityPickOperation.Perform();

        return _abilityPickOperation.SelectedAbilityInstruction;
    }

    /// <summary>
    /// We need to remove some callbacks
    /// </summary>
    public void OnDestroy()
    {
        if (BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance.BattleCompositionChanged.RemoveListener(RefreshProjectedMove);
        }
        var moduleRackUser = this.Combatant as IHasModuleRack;
        if (moduleRackUser != null)
        {
            moduleRackUser.ModuleRack.wiringConfig.rackWiringChanged.RemoveListener(RefreshProjectedMove);
        }
        // Same condition as in Start, so only listeners that were added get removed.
        if (!(Combatant is PlayerCharacter) && BasicManager<HookManager>.IsInstanceValid)
        {
            BasicManager<HookManager>.instance.afterAbility.RemoveListener(OnAfterAbility);
        }
    }
}
