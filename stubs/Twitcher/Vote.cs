// Stand-in for Twitcher: chat votes; a vote counts the votes given to it (one per voter, changeable) and a timed vote reports its results when its time runs out on the loop.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Twitcher
{
    public class Vote
    {
        public delegate void VoteResultsDelegate(Vote vote, List<Result> results);

        public delegate void VoteMadeOrChangedDelegate(string voter, string voteCurrent, string votePrevious);

        public class Result
        {
            public string option;
            public int voteCount;
        }

        public readonly List<Result> results;

        public event VoteMadeOrChangedDelegate onVoteMadeOrChanged;

        private readonly string _prefix;
        private readonly VoteResultsDelegate _onComplete;
        private readonly Dictionary<string, Result> _votes = new Dictionary<string, Result>();

        protected internal bool IsEnded { get; private set; }

        public Vote(string prefix, string[] options, VoteResultsDelegate onComplete)
        {
            _prefix = prefix;
            _onComplete = onComplete;
            results = options.Select(option => new Result { option = option }).ToList();
        }

        /// <summary>
        /// Counts a chat message such as "!vote 2" from a voter; a later vote of the same voter
        /// replaces the earlier one. Returns whether the count changed.
        /// </summary>
        public bool TryVote(string voter, string message)
        {
            if (IsEnded || message == null || !message.StartsWith(_prefix, System.StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            var result = results.Find(x => x.option == message.Substring(_prefix.Length).Trim());
            _votes.TryGetValue(voter, out var previous);
            if (result == null || result == previous)
            {
                return false;
            }

            if (previous != null)
            {
                previous.voteCount--;
            }
            result.voteCount++;
            _votes[voter] = result;
            onVoteMadeOrChanged?.Invoke(voter, result.option, previous?.option);
            return true;
        }

        /// <summary>Ends the vote once and reports its results; later calls do nothing.</summary>
        public virtual void EndVote()
        {
            if (IsEnded)
            {
                return;
            }

            IsEnded = true;
            _onComplete?.Invoke(this, results);
        }
    }

    public class TimedVote : Vote
    {
        public float Duration { get; }

        public float SecondsElapsed { get; private set; }

        public float Progress => IsEnded || Duration <= 0 ? 1 : System.Math.Clamp(SecondsElapsed / Duration, 0f, 1f);

        public TimedVote(string prefix, string[] options, float duration, VoteResultsDelegate onComplete) : base(prefix, options, onComplete)
        {
            Duration = duration;
            EngineLoop.BeforeUpdate += Tick;
        }

        public override void EndVote()
        {
            EngineLoop.BeforeUpdate -= Tick;
            base.EndVote();
        }

        private void Tick()
        {
            SecondsElapsed = System.Math.Min(Duration, SecondsElapsed + Time.deltaTime);
            if (SecondsElapsed >= Duration)
            {
                EndVote();
            }
        }
    }
}
