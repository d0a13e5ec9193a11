/*
 * Pulsing highlight on a modular-screen nav button for a tutorial step. It is visible only while
 * the tutorial is active and the current level sequence is a happening with
 * HappeningSpecificitySlopperJacksonJoin that has not changed between racks. OnEnable starts
 * looping colour and scale tweens and listens for tutorial changes, but only during the tutorial.
 * It always listens for focus and level-sequence changes, and each of these events re-evaluates
 * visibility. OnDisable kills the tweens and removes the listeners.
 */
using DG.Tweening;
using UnityEngine;

public class ModularScreenNavButtonHighlight : BasicIcon
{
    [SerializeField]
    private UIButtonSpecificityModularScreenNav navButton;

    [SerializeField]
    private Color _colorRegular;
    [SerializeField]
    private Color _colorBright;

    public override bool IsVisible()
    {
        if (BasicManager<TutorialManager>.IsInstanceValid)
        {
            if (BasicManager<SequenceQueue>.instance.CurrentLevelSequence is LevelSequenceHappening levelSequenceHappening && levelSequenceHappening.Happening
                && levelSequenceHappening.Happening.specificity is HappeningSpecificitySlopperJacksonJoin { HasChangedBetweenRacks: false })
            {
                return true;
            }
        }

        return false;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        if (BasicManager<TutorialManager>.IsInstanceValid)
        {
            BasicManager<TutorialManager>.instance.tutorialChanged.AddListener(RefreshVisibility);

            image.DOColor(_colorBright, 0.1f);
            // SetLoops(-1, LoopType.Yoyo) ping-pongs the tween forever. Only the DOKill calls in
            // OnDisable stop it.
            image.DOColor(_colorRegular, 0.3f).SetLoops(-1, LoopType.Yoyo);

            transform.DOScale(.8f, 0.1f);
            transform.DOScale(1.1f, 0.8f).SetLoops(-1, LoopType.Yoyo);

            RefreshVisibility();
        }

        if (ModularScreen.instance)
        {
            ModularScreen.instance.focusConfig.FocusChanged += RefreshVisibility;
        }

        BasicManager<SequenceQueue>.instance.LevelSequenceChanged.AddListener(OnLevelSequenceChanged);

        RefreshVisibility();

    }

    /// <summary>
    /// Wraps RefreshVisibility to match the two-sequence signature of the LevelSequenceChanged
    /// event.
    /// </summary>
    private void OnLevelSequenceChanged(LevelSequence oldSequence, LevelSequence newSequence)
    {
        RefreshVisibility();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        image.DOKill();
        transform.DOKill();
        if (BasicManager<TutorialManager>.IsInstanceValid)
        {
            BasicManager<TutorialManager>.instance.tutorialChanged.RemoveListener(RefreshVisibility);
        }

        if (ModularScreen.instance)
        {
            ModularScreen.instance.focusConfig.FocusChanged -= RefreshVisibility;
        }

        if (BasicManager<SequenceQueue>.IsInstanceValid)
        {
            BasicManager<SequenceQueue>.instance.LevelSequenceChanged.RemoveListener(OnLevelSequenceChanged);
        }

        RefreshVisibility();
    }
}
