/*
 * Tints a crown icon by the current battle's rating grade. The icon shows only while a battle
 * sequence exists, the battle has a rating and the battle does not hide its rating. Visibility and
 * color are both refreshed on each RatingChanged event, and both listeners are removed on destroy
 * if the battle manager is still valid.
 */
using UnityEngine;

public class TimelineCrownIcon : BasicIcon
{
    public Color colorSpecial;
    public Color colorGold;
    public Color colorSilver;
    public Color colorBronze;

    public override bool IsVisible() => BasicManager<BattleManager>.instance.CurrentBattleSequence != null && BasicManager<BattleManager>.instance.CurrentBattle.rating != null && !BasicManager<BattleManager>.instance.CurrentBattle.DontShowRating;

    public override void Start()
    {
        base.Start();
        // Unlike OnDestroy, Start does not check IsInstanceValid, so a battle manager instance
        // must exist when this icon starts.
        BasicManager<BattleManager>.instance.RatingChanged.AddListener(RefreshVisibility);
        BasicManager<BattleManager>.instance.RatingChanged.AddListener(RefreshColor);
    }

    /// <summary>
    /// Returns early without a current battle, so the previous color stays. Grades are tested as
    /// special, then gold, then silver, and any other grade falls through to bronze.
    /// </summary>
    protected void RefreshColor()
    {
        if (!BasicManager<BattleManager>.instance.CurrentBattle)
        {
            return;
        }
        if (BasicManager<BattleManager>.instance.CurrentBattle.rating.currentGrade == LootGrade.special)
        {
            image.color = colorSpecial;
            return;
        }
        if (BasicManager<BattleManager>.instance.CurrentBattle.rating.currentGrade == LootGrade.gold)
        {
            image.color = colorGold;
            return;
        }
        if (BasicManager<BattleManager>.instance.CurrentBattle.rating.currentGrade == LootGrade.silver)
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
            BasicManager<BattleManager>.instance.RatingChanged.RemoveListener(RefreshVisibility);
            BasicManager<BattleManager>.instance.RatingChanged.RemoveListener(RefreshColor);
        }
    }
}
