/*
 * Colors the line under a time step by the loot grade the current battle's rating would give at
 * that step's absolute time. It is black when there is no battle or the battle hides its rating.
 * Color is recomputed on BattleChanged, TimeChanged and RatingChanged.
 */
using UnityEngine;

public class TimelineTimestepGradingLine : BasicIcon
{
    public TimelineTimeStepUI timeStepUI;
    public Color colorSpecial;
    public Color colorGold;
    public Color colorSilver;
    public Color colorBronze;
    public Color colorBlack;

    public override void Start()
    {
        base.Start();
        BasicManager<BattleManager>.instance.BattleChanged.AddListener(RefreshColor);
        BasicManager<BattleManager>.instance.timeline.TimeChanged += RefreshColor;
        BasicManager<BattleManager>.instance.RatingChanged.AddListener(RefreshColor);
    }

    protected void RefreshColor()
    {
        // Checked before rating is read, so a hidden or absent rating never reaches GetGrade.
        if (BasicManager<BattleManager>.instance.CurrentBattle == null || BasicManager<BattleManager>.instance.CurrentBattle.DontShowRating)
        {
            image.color = colorBlack;
            return;
        }
        // The step's absolute time is mapped to a grade; special, gold and silver get their own
        // colors, and any other grade falls through to bronze.
        LootGrade grade = BasicManager<BattleManager>.instance.CurrentBattle.rating.GetGrade(timeStepUI.TimeStep().AbsoluteTime());
        if (grade == LootGrade.special)
        {
            image.color = colorSpecial;
            return;
        }
        if (grade == LootGrade.gold)
        {
            image.color = colorGold;
            return;
        }
        if (grade == LootGrade.silver)
        {
            image.color = colorSilver;
            return;
        }
        image.color = colorBronze;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance.BattleChanged.RemoveListener(RefreshColor);
            BasicManager<BattleManager>.instance.timeline.TimeChanged -= RefreshColor;
            BasicManager<BattleManager>.instance.RatingChanged.RemoveListener(RefreshColor);
        }
    }
}
