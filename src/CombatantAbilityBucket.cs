using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// To encapsulate active and special abilities of combatants.
/// </summary>
public class CombatantAbilityBucket : BasicConfig, ISequenceSource, IHasFMODSound
{
    #region Public member variables

    public List<Skill> skills = new List<Skill>();
    public List<SpecialAbility> specialAbilities = new List<SpecialAbility>();

    #endregion

    [SerializeField]
    private FMODSoundConfig fMODSoundConfig;
    
    


    #region Public properties

    /// <summary>
    /// This list contains all active and special abilities for this combatant in its current state.
    /// </summary>
    public IEnumerable<Ability> AllAbilities()
    {
        // first all special abilities
        return specialAbilities.Select((x) => x.Ability).Concat(skills.Where((x) => x is SkillActive).Cast<SkillActive>().Select((x) => x.Ability));
    }
    #endregion

    public ICombatant Combatant => Entity as ICombatant;
    
    public FMODSoundConfig SoundConfig => this.fMODSoundConfig;

    #region ISequenceSource implementation 

    public BasicSequence InstantiateSequence()
    {
        GameObject sequenceGameObject = new GameObject();

        var querySequence = sequenceGameObject.AddComponent<QueryAbilitySequence>();
        querySequence.Source = this;

        // A snapshot taken now, so later changes to skills do not reach this sequence.
        querySequence.allAbilities = AllAbilities().ToList();

        return querySequence;
    }

    /// <summary>
    /// Creates a query sequence and attaches it as sub sequence to the given parent sequence.
    /// </summary>
    public BasicSequence QueueSubSequence(BasicSequence parentSequence, Basic injectedObject = null)
    {
        var querySequence = InstantiateSequence() as QueryAbilitySequence;

        // The tree is cloned so the sub-sequence's parent link does not change the parent's own
        // tree.
        querySequence.SequenceTree = parentSequence.SequenceTree.Clone();
        querySequence.SequenceTree.parentSequence = parentSequence;

        parentSequence.AddSubSequence(querySequence);

        return querySequence;
    }

    #endregion
}
