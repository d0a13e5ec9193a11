/*
 * HealthBar variant shown only during a run and outside battle. When a tutorial manager exists, it
 * also waits until the rating window has been opened. Visibility is rechecked on battle, tutorial,
 * run phase, level sequence and game phase changes. These subscriptions are added in OnEnable and
 * dropped in OnDisable, on top of the HP subscriptions inherited from HealthBar.
 */
using UnityEngine;

public class HealthBarModularScreen : HealthBar, ISubordinateUI {
    protected override void OnEnable() {
        base.OnEnable();
        if (BasicManager<BattleManager>.IsInstanceValid) {
            BasicManager<BattleManager>.instance.BattleChanged.AddListener(RefreshVisibility);
        }
        if (BasicManager<TutorialManager>.IsInstanceValid) {
            BasicManager<TutorialManager>.instance.tutorialChanged.AddListener(RefreshVisibility);
        }
        BasicManager<RunManager>.instance.RunPhaseChanged.AddListener(RefreshVisibility);
        BasicManager<SequenceQueue>.instance.LevelSequenceChanged.AddListener(OnLevelSequenceChanged);
        BasicManager<Game>.instance.GamePhaseChanged += RefreshVisibility;
    }

    public override bool IsVisible() {
        // A missing battle or tutorial manager counts in favour, but without a valid RunManager
        // and a current run the bar is hidden.
        return BasicManager<RunManager>.IsInstanceValid && BasicManager<RunManager>.instance.currentRun
            && (!BasicManager<BattleManager>.IsInstanceValid || !BasicManager<BattleManager>.instance.CurrentBattle)
             && (!BasicManager<TutorialManager>.IsInstanceValid || BasicManager<TutorialManager>.instance.hasOpenedWindowRating);
    }

    /// <summary>
    /// Discards both sequence arguments so the two-parameter event can drive RefreshVisibility.
    /// </summary>
    void OnLevelSequenceChanged(LevelSequence oldSequence, LevelSequence newSequence) {
        RefreshVisibility();
    }

    protected override void OnDisable() {
        base.OnDisable();
        // Each manager may already be gone during teardown, so every removal is guarded by
        // IsInstanceValid.
        if (BasicManager<BattleManager>.IsInstanceValid) {
            BasicManager<BattleManager>.instance.BattleChanged.RemoveListener(RefreshVisibility);
        }
        if (BasicManager<TutorialManager>.IsInstanceValid) {
            BasicManager<TutorialManager>.instance.tutorialChanged.RemoveListener(RefreshVisibility);
        }
        if (BasicManager<RunManager>.IsInstanceValid) {
            BasicManager<RunManager>.instance.RunPhaseChanged.RemoveListener(RefreshVisibility);
        }
        if (BasicManager<SequenceQueue>.IsInstanceValid) {
            BasicManager<SequenceQueue>.instance.LevelSequenceChanged.RemoveListener(OnLevelSequenceChanged);
        }
        if (BasicManager<Game>.IsInstanceValid) {
            BasicManager<Game>.instance.GamePhaseChanged -= RefreshVisibility;
        }
    }
}
