/*
 * Active skill wrapping an Ability that the player can select during an ability query. Its text
 * can show the value range of the first Roll found among the ability's action elements. A click
 * always shows the tooltip, and when selection is allowed it also selects the ability in the
 * current QueryAbilitySequence.
 */
using System.Collections.Generic;
using System.Linq;
using FMODUnity;
using UnityEngine;
using UnityEngine.Serialization;

public class SkillActive : Skill, IHasAbility
{
    [SerializeField]
    [FormerlySerializedAs("ability")]
    private Ability _ability;

    public Ability Ability => this._ability;

    /// <summary>
    /// Flattens the elements of every action and returns the first queued-subsequence element that
    /// is a Roll. It returns null when there is no ability or no such element.
    /// </summary>
    private Roll Roll() => !((UnityEngine.Object)this.Ability == (UnityEngine.Object)null) ? this.Ability.ActionBucket.actions.SelectMany<Action, ActionElement>((System.Func<Action, IEnumerable<ActionElement>>)(x => x.ActionElements)).Where<ActionElement>((System.Func<ActionElement, bool>)(x => x is ActionElementQueuedSubsequence)).Cast<ActionElementQueuedSubsequence>().Where<ActionElementQueuedSubsequence>((System.Func<ActionElementQueuedSubsequence, bool>)(x => x is Roll)).Cast<Roll>().FirstOrDefault<Roll>() : (Roll)null;

    /// <summary>
    /// Adds a $VALUE$ entry holding the roll's range capped at zero; without a roll the value is
    /// null.
    /// </summary>
    public override Dictionary<string, string> GetDynamicStrings() => base.GetDynamicStrings().Append<KeyValuePair<string, string>>(new KeyValuePair<string, string>("$VALUE$", this.Roll()?.ValueRange().ToStringCappedAtZero())).ToDictionary<KeyValuePair<string, string>, string, string>((System.Func<KeyValuePair<string, string>, string>)(x => x.Key), (System.Func<KeyValuePair<string, string>, string>)(x => x.Value));

    /// <summary>
    /// The sequence argument is unused. Selection needs a combatant that is on the go, plus a
    /// current QueryAbilitySequence that has not yet selected and offers this ability.
    /// </summary>
    public bool CanBeSelectedForExecution(BasicSequence sequence)
    {
        if (this.Combatant != null && (UnityEngine.Object)this.Ability != (UnityEngine.Object)null && this.Combatant.TurnSystem.IsOnTheGo && (bool)(UnityEngine.Object)BasicManager<SequenceQueue>.instance.CurrentSequence)
        {
            QueryAbilitySequence currentSequence = BasicManager<SequenceQueue>.instance.CurrentSequence as QueryAbilitySequence;
            if (currentSequence != null && !currentSequence.HasSelected)
                return currentSequence.allAbilities.Contains(this.Ability);
        }
        return false;
    }

    public override void Click()
    {
        base.Click();
        if (this.CanBeSelectedForExecution(BasicManager<SequenceQueue>.instance.CurrentSequence))
        {
            (BasicManager<SequenceQueue>.instance.CurrentSequence as QueryAbilitySequence).Select(this.Ability);
            this.RepresentationConfig.PhysicalRepresentation().SoundConfig?.Play("click");
        }
        else
        {
            // A refused click during the combatant's own turn is silent, so only out-of-turn
            // clicks give the error sound and wrong-turn message.
            if (this.Combatant.TurnSystem.IsOnTheGo)
                return;
            if (this.Combatant is IHasFMODSound)
                (this.Combatant as IHasFMODSound).SoundConfig?.Play("error");
            (this.Combatant as IRepresentable).RepresentationConfig.CreateWorldMessage("error-wrongturn", MessageType.error);
        }
    }
}
