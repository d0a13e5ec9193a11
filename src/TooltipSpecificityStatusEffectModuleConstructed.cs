/*
 * Status effect tooltip that is shown only while the current level sequence is a StoreSequence,
 * and is re-checked on each level sequence change.
 */
using UnityEngine;

public class TooltipSpecificityStatusEffectModuleConstructed : TooltipSpecificityStatusEffectModule
{
    public override bool IsVisible()
    {
        // Does not call base, so attachment plays no part in the test.
        return IsInStoreSequence;
    }

    /// <summary>
    /// False when no SequenceQueue instance is valid.
    /// </summary>
    private bool IsInStoreSequence => BasicManager<SequenceQueue>.IsInstanceValid && BasicManager<SequenceQueue>.instance.CurrentLevelSequence is StoreSequence;


    public override void Start()
    {
        base.Start();
        BasicManager<SequenceQueue>.instance.LevelSequenceChanged.AddListener(OnLevelSequenceChanged);
    }

    private void OnLevelSequenceChanged(LevelSequence oldSequence, LevelSequence newSequence)
    {
        tooltip.RefreshVisibility();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if(BasicManager<SequenceQueue>.IsInstanceValid) BasicManager<SequenceQueue>.instance.LevelSequenceChanged.RemoveListener(OnLevelSequenceChanged);
    }
}
