/*
 * Shows a quest marker on a character selector only in Unlocks mode. It appears when the selector
 * has no linked cycle, or when the linked cycle is the current one and has no score yet. Start
 * re-evaluates visibility on progression and cycle changes. OnDestroy removes both handlers if the
 * progression manager still exists.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class SelectionScreenSelectorQuestIcon : UIElement
{
    [SerializeField] [FormerlySerializedAs("selectorPlayerCharacter")]
    private SelectionScreenSelector _selector;

    public GameCycle ConnectedGameCycle => _selector.ConnectedGameCycle;

    /// <summary>
    /// Example: in Unlocks mode, a linked cycle scoring 0 that is also the current cycle shows the
    /// icon. The same cycle with a score of 3, or while it is not current, hides it.
    /// </summary>
    public override bool IsVisible()
    {
        // Only shown in Unlocks mode; the null check guards the CurrentScore read.
        return BasicManager<ScopeManager>.instance.UnlockMode == UnlockMode.Unlocks &&
               (ConnectedGameCycle == null ||
               ConnectedGameCycle.CurrentScore == 0 &&
               BasicManager<ProgressionManager>.instance.CurrentCycle == ConnectedGameCycle);
    }

    public override void Start()
    {
        base.Start();
        BasicManager<ProgressionManager>.instance.progressionChanged.AddListener(RefreshVisibility);
        BasicManager<ProgressionManager>.instance.CycleChanged += RefreshVisibility;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (BasicManager<ProgressionManager>.IsInstanceValid)
        {
            BasicManager<ProgressionManager>.instance.progressionChanged.RemoveListener(RefreshVisibility);
            BasicManager<ProgressionManager>.instance.CycleChanged -= RefreshVisibility;
        }
    }
}
