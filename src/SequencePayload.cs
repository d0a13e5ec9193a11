/*
 * Collects the start and end animation commands and the timing from the source of a sequence.
 * Three source types are checked in order. Any other source, including null, leaves both lists
 * empty and timing at its default.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SequencePayload
{
    public TimingSequence timing;
    public List<AnimationCommand> animationCommandsOnStart = new();
    public List<AnimationCommand> animationCommandsOnEnd = new();

    public SequencePayload(ISequenceSource source)
    {
        // Action sources supply their commands through method calls, while subsequences and
        // abilities expose them as members. For abilities only the timing comes from a method.
        if (source is ActionAbstract action)
        {
            animationCommandsOnStart = action.AnimationCommandsOnStart();
            animationCommandsOnEnd = action.AnimationCommandsOnEnd();
            timing = action.Timing;
        }

        else if (source is ActionElementQueuedSubsequence subsequence)
        {
            animationCommandsOnStart = subsequence.AnimationCommandsOnStart;
            animationCommandsOnEnd = subsequence.AnimationCommandsOnEnd;
            timing = subsequence.Timing;
        }

        else if (source is Ability ability)
        {
            animationCommandsOnStart = ability.AnimationCommandsOnStart;
            animationCommandsOnEnd = ability.AnimationCommandsOnEnd;
            timing = ability.Timing();
        }
    }
}
