/*
 * Ability attached directly to an owner object rather than through a skill bucket, selectable
 * during the owner's turn in an ability query. Selection is blocked while any tutorial window is
 * open. A refused out-of-turn click plays an error sound and shows a wrong-turn message naming the
 * combatant. Unlike skills, a click shows no tooltip, and name and description are localized from
 * the code without dynamic strings.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

public class SpecialAbility : Basic, IHasAbility, IHasOwner, IRackObject, IRepresentable, IClickable, IHasName, IHasDescription, IHasFMODSound
{
    [SerializeField]
    protected RepresentationConfig representationConfig;
    public Basic owner;
    public SkillType skillType;
    [SerializeField]
    [FormerlySerializedAs("ability")]
    private Ability _ability;
    [SerializeField]
    private FMODSoundConfig sound;

    public RepresentationConfig RepresentationConfig => this.representationConfig;

    /// <summary>
    /// This is null when owner is not an ICombatant, which makes selection fail.
    /// </summary>
    public ICombatant Combatant => this.owner as ICombatant;

    public ICombatant Owner => this.Combatant;

    public Ability Ability => this._ability;

    /// <summary>
    /// Returns null here, while the rack-firing subclass returns its rack.
    /// </summary>
    public virtual ModuleRack ModuleRack() => (ModuleRack)null;

    public FMODSoundConfig SoundConfig => this.sound;

    public virtual bool CanBeSelectedForExecution(BasicSequence sequence)
    {
        if (this.Combatant != null && this.Combatant.TurnSystem.IsOnTheGo && (bool)(UnityEngine.Object)BasicManager<SequenceQueue>.instance.CurrentSequence)
        {
            QueryAbilitySequence currentSequence = BasicManager<SequenceQueue>.instance.CurrentSequence as QueryAbilitySequence;
            if (currentSequence != null && !currentSequence.HasSelected && currentSequence.allAbilities.Contains(this.Ability))
                return !BasicManager<TutorialManager>.IsInstanceValid || BasicManager<TutorialManager>.instance.openWindows.Count == 0;
        }
        return false;
    }

    public override string Name() => ("name-" + this.Code).Localize();

    public string Description() => ("description-" + this.Code).Localize();

    public virtual void Click()
    {
        if (this.CanBeSelectedForExecution(BasicManager<SequenceQueue>.instance.CurrentSequence))
        {
            // Closes the first tutorial window, if the manager reports one open, before selecting
            // the ability.
            if (BasicManager<TutorialManager>.IsInstanceValid && BasicManager<TutorialManager>.instance.IsTutorialWindowOpen())
                BasicManager<TutorialManager>.instance.openWindows[0].Close();
            (BasicManager<SequenceQueue>.instance.CurrentSequence as QueryAbilitySequence).Select(this.Ability);
        }
        else
        {
            if (this.Combatant.TurnSystem.IsOnTheGo)
                return;
            this.SoundConfig?.Play("error");
            (this.Combatant as IRepresentable).RepresentationConfig.CreateWorldMessage("error-wrongturn", MessageType.error, new Dictionary<string, string>().Append<KeyValuePair<string, string>>(new KeyValuePair<string, string>("$NAME$", this.Combatant.Name())).ToDictionary<KeyValuePair<string, string>, string, string>((System.Func<KeyValuePair<string, string>, string>)(x => x.Key), (System.Func<KeyValuePair<string, string>, string>)(x => x.Value)));
        }
    }
}
