/*
 * Records where a sequence sits in the hierarchy: the level sequence current at construction time,
 * and the parent sequence. Constructors read the managers when they run, so Clone captures the
 * level sequence current at clone time, not the one the original stored.
 */
using System;

[Serializable]
public class SequenceTree
{
    public LevelSequence levelSequence;
    public BasicSequence parentSequence;
    
    public SequenceTree(BasicSequence parentSequence)
    {
        levelSequence = BasicManager<SequenceQueue>.instance.CurrentLevelSequence;
        this.parentSequence = parentSequence;
    }

    public virtual SequenceTree Clone()
    {
        return new SequenceTree(parentSequence);
    }

    public BasicSequence ParentSequence()
    {
        return parentSequence;
    }
}

[Serializable]
public class SequenceTreeBattle : SequenceTree
{
    public BattleTurn turn;
    
    public BattleSequence Battle()
    {
        // Returns null when the stored level sequence is not a BattleSequence.
        return levelSequence as BattleSequence;
    }
    
    public SequenceTreeBattle(BattleTurn turn, BasicSequence parentSequence) : base(parentSequence)
    {
        // The base constructor has already set levelSequence from the sequence queue. It is
        // replaced here with the battle manager's current battle sequence.
        levelSequence = BasicManager<BattleManager>.instance.CurrentBattleSequence;
        this.turn = turn;
        this.parentSequence = parentSequence;
    }

    public override SequenceTree Clone()
    {
        return new SequenceTreeBattle(turn, parentSequence);
    }
}
