/*
 * Status effect tooltip for the character loadout whose visibility depends only on the tutorial:
 * it shows when no tutorial manager exists or when the manager's joined flag is set. Start adds
 * listeners for level sequence changes, run start and tutorial changes, and each one re-checks
 * visibility. OnDestroy removes each listener whose manager is still valid.
 */
using UnityEngine;

public class TooltipSpecificityStatusEffectModuleCharacterLoadout : TooltipSpecificityStatusEffectModule
{
    public override bool IsVisible()
    {
        // Does not call base, so an effect that is not attached can still be shown.
        return !BasicManager<TutorialManager>.IsInstanceValid || BasicManager<TutorialManager>.instance.hasSlopperJacksonJoined;
    }

    public override void Start()
    {
        base.Start();
        BasicManager<SequenceQueue>.instance.LevelSequenceChanged.AddListener(OnLevelSequenceChanged);
        BasicManager<RunManager>.instance.runStarted.AddListener(tooltip.RefreshVisibility);
        if(BasicManager<TutorialManager>.IsInstanceValid) BasicManager<TutorialManager>.instance.tutorialChanged.AddListener(tooltip.RefreshVisibility);
        // Re-checks now, because the listeners fire only on later changes.
        tooltip.RefreshVisibility();
    }

    private void OnLevelSequenceChanged(LevelSequence oldSequence, LevelSequence newSequence)
    {
        tooltip.RefreshVisibility();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if(BasicManager<SequenceQueue>.IsInstanceValid) BasicManager<SequenceQueue>.instance.LevelSequenceChanged.RemoveListener(OnLevelSequenceChanged);
        if(BasicManager<RunManager>.IsInstanceValid) BasicManager<RunManager>.instance.runStarted.RemoveListener(tooltip.RefreshVisibility);
        if(BasicManager<TutorialManager>.IsInstanceValid) BasicManager<TutorialManager>.instance.tutorialChanged.RemoveListener(tooltip.RefreshVisibility);
    }
}
