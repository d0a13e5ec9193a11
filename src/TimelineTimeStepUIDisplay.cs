/*
 * Label for a time step. It shows "+offset" normally or the absolute time in cheat mode, and is
 * rewritten on timeline TimeChanged and on cheat-mode toggles. Its color is bright while the time
 * step UI is selected and dark otherwise, following SelectionChanged.
 */
using UnityEngine;

public class TimelineTimeStepUIDisplay : LocalizedDisplay
{
    public TimelineTimeStepUI timeStepUI;
    public Color colorDark;
    public Color colorBright;

    public override void Start()
    {
        base.Start();
        BasicManager<BattleManager>.instance.timeline.TimeChanged += RefreshDisplayText;
        BasicManager<CheatManager>.instance.ToggledCheatMode += RefreshDisplayText;
        timeStepUI.RepresentationConfig.SelectionChanged.AddListener(RefreshColor);
    }

    protected void RefreshColor()
    {
        if (timeStepUI.RepresentationConfig.IsSelected)
        {
            display.color = colorBright;
            return;
        }
        display.color = colorDark;
    }

    public override void RefreshDisplayText()
    {
        if (BasicManager<CheatManager>.instance.CheatMode)
        {
            // In cheat mode a step at absolute time 14 reads "14"; otherwise a step with
            // timeDifference 3 reads "+3".
            display.text = timeStepUI.TimeStep().AbsoluteTime().ToString();
            return;
        }
        display.text = "+" + timeStepUI.TimeStep().timeDifference.ToString();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        timeStepUI?.RepresentationConfig?.SelectionChanged.RemoveListener(RefreshColor);
        if (BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance.timeline.TimeChanged -= RefreshDisplayText;
        }
        if (BasicManager<CheatManager>.IsInstanceValid)
        {
            BasicManager<CheatManager>.instance.ToggledCheatMode -= RefreshDisplayText;
        }
    }
}
