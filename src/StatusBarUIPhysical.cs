/*
 * Shows the status bar for a represented object only during an ongoing battle before afterBattle,
 * only while the holder is alive, and only when it has at least one status effect. Visibility is
 * re-evaluated on battle changes, status changes and, for holders with HP, death-state changes.
 * OnDestroy unsubscribes each of these handlers.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Serialization;

public class StatusBarUIPhysical : UIElement, ISubordinateUI
{
    [FormerlySerializedAs("superordinateRepresentation")][SerializeField] BasicVisual _superordinateRepresentation;
    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;
    public IHasStatusEffects IHasStatusEffects => RepresentedObject as IHasStatusEffects;
    public StatusEffectBucket StatusEffectBucket => IHasStatusEffects.StatusEffectBucket;
    public override bool IsVisible()
    {
        // A missing manager, battle or battle sequence, or the afterBattle phase, hides the bar.
        if (BasicManager<BattleManager>.IsInstanceValid
        && BasicManager<BattleManager>.instance.CurrentBattle != null
        && BasicManager<BattleManager>.instance.CurrentBattleSequence != null
        && BasicManager<BattleManager>.instance.CurrentBattleSequence.BattlePhase != BattlePhase.afterBattle)
        {
            // Only holders that also carry HP can be dead; others skip this check.
            if (IHasStatusEffects is IHasHPConfig hasHP)
            {
                if (hasHP.HPConfig.IsDead)
                {
                    return false;
                }
            }
            // For example, a living holder with two effects shows the bar, and one with zero hides
            // it.
            return StatusEffectBucket.StatusEffects.Count > 0;
        }
        return false;
    }

    public override void Start()
    {
        base.Start();
        // Start dereferences the battle manager without a validity check, so it must exist when
        // the bar starts.
        BasicManager<BattleManager>.instance.BattleChanged.AddListener(RefreshVisibility);
        StatusEffectBucket.statusChanged.AddListener(RefreshVisibility);
        if (IHasStatusEffects is IHasHPConfig hasHP)
        {
            hasHP.HPConfig.DeathStateChanged += RefreshVisibility;
        }
    }
    
    public override void OnDestroy()
    {
        base.OnDestroy();
        // If the bucket is null, this removal is skipped.
        StatusEffectBucket?.statusChanged.RemoveListener(RefreshVisibility);
        if (BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance.BattleChanged.RemoveListener(RefreshVisibility);
        }
        if (IHasStatusEffects is IHasHPConfig hasHP)
        {
            hasHP.HPConfig.DeathStateChanged -= RefreshVisibility;
        }
    }
}
