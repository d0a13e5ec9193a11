/*
 * HealthBar shown only while a battle runs and is not yet in its afterBattle phase, and only while
 * the represented object is alive. Visibility refreshes on battle changes and death changes, added
 * after the inherited HealthBar subscriptions.
 */
using UnityEngine;
using UnityEngine.Events;

public class HealthBarPhysical : HealthBar, ISubordinateUI, IHasAnimator {
    public override void Start() {
        base.Start();
        BasicManager<BattleManager>.instance.BattleChanged.AddListener(RefreshVisibility);
        HPConfig.DeathStateChanged += RefreshVisibility;
    }

    public override bool IsVisible() {
        return BasicManager<BattleManager>.instance.CurrentBattle != null
            && BasicManager<BattleManager>.instance.CurrentBattle.battleSequence.BattlePhase != BattlePhase.afterBattle
            && !HPConfig.IsDead;
    }

    public override void OnDestroy() {
        base.OnDestroy();
        if (BasicManager<BattleManager>.IsInstanceValid) {
            BasicManager<BattleManager>.instance.BattleChanged.RemoveListener(RefreshVisibility);
        }
        HPConfig.DeathStateChanged -= RefreshVisibility;
    }
}
