/*
 * True when the current chapter's storm natural disaster, found by its code, has an upcoming turn.
 */
using UnityEngine;

public class ConditionStormIsUpcoming : Condition
{
    public NaturalDisaster Storm() => BasicManager<WorldManager>.instance.CurrentChapter.naturalDisasters.Find((System.Predicate<NaturalDisaster>)(x => x.Code == "naturaldisaster-storm"));

    public override bool Met(BasicSequence sequence, Basic target = null) => (bool)(Object)this.Storm().TurnSystem.UpcomingTurn;
}
