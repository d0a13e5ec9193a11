/*
 * Tints the timeline background image with one serialized color while the current battle sequence
 * runs time backwards, and with another otherwise. The color is recomputed only when the timeline
 * reports a direction change, and that listener is removed on destroy if the battle manager still
 * exists.
 */
using FMODUnity;
using UnityEngine;
using UnityEngine.UI;

public class TimelineUIBackground : IconSpecificity
{
    [SerializeField]
    private Color _colorRegular;

    [SerializeField]
    private Color _colorReversed;

    public override void Start()
    {
        base.Start();

        BasicManager<BattleManager>.instance.timeline.TimeDirectionChanged.AddListener(RefreshColor);
    }

    private void RefreshColor()
    {
        if (BasicManager<BattleManager>.instance.CurrentBattleSequence && BasicManager<BattleManager>.instance.CurrentBattleSequence.IsTimeTickingBackwards())
        {
            _icon.image.color = _colorReversed;
        }
        else
        {
            _icon.image.color = _colorRegular;
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        if (BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance.timeline.TimeDirectionChanged.RemoveListener(RefreshColor);
        }
    }
}
