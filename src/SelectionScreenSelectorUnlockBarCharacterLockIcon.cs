/*
 * Colors the lock icon on a character unlock bar bright or dark, based on the selector's linked
 * cycle. The color is recomputed on cycle and progression changes. Start does not set it, so the
 * image keeps its initial color until the first event.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class SelectionScreenSelectorUnlockBarCharacterLockIcon : BasicIcon
{
    [SerializeField] [FormerlySerializedAs("selector")]
    public SelectionScreenSelector _selector;

    [SerializeField] [FormerlySerializedAs("colorBright")]
    private Color _colorBright;

    [SerializeField] [FormerlySerializedAs("colorDark")]
    public Color _colorDark;

    public GameCycle ConnectedGameCycle => _selector.ConnectedGameCycle;

    /// <summary>
    /// The single | binds tighter than &amp;&amp;, so this reads: Unlocks mode &amp;&amp; cycle
    /// present &amp;&amp; (current | scored). Both sides of | run only after the null test has
    /// passed. Example: a current cycle with score 0 is bright, while a non-current cycle with
    /// score 0 is dark.
    /// </summary>
    protected bool IsBright()
    {
        return BasicManager<ScopeManager>.instance.UnlockMode == UnlockMode.Unlocks &&
               ConnectedGameCycle != null &&
               (BasicManager<ProgressionManager>.instance.CurrentCycle == ConnectedGameCycle) |
               (ConnectedGameCycle.CurrentScore > 0);
    }

    public override void Start()
    {
        base.Start();
        BasicManager<ProgressionManager>.instance.CycleChanged += RefreshColor;
        BasicManager<ProgressionManager>.instance.progressionChanged.AddListener(RefreshColor);
    }

    protected void RefreshColor()
    {
        if (IsBright()) image.color = _colorBright;
        else image.color = _colorDark;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        if (BasicManager<ProgressionManager>.IsInstanceValid)
        {
            BasicManager<ProgressionManager>.instance.CycleChanged -= RefreshColor;
            BasicManager<ProgressionManager>.instance.progressionChanged.RemoveListener(RefreshColor);
        }
    }
}
