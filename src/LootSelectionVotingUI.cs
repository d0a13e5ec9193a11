/*
 * Runs a chat timed vote over the loot options. Awake indexes the result displays by VotingOption.
 * When loot modules are instantiated outside the tutorial, it asks TwitchManager for a 20-second
 * vote over those keys. On success, it shows the countdown and tallies, posts a start message and
 * one description per active option, and starts the countdown. Each vote change updates every
 * tally and highlight. A pick, destroyed modules or disabling the component force-end the vote and
 * hide the displays. A null _timedVote means no vote is running, so only one vote runs at a time.
 */
using System.Collections.Generic;
using System.Linq;
using Twitcher;
using UnityEngine;

public class LootSelectionVotingUI : MonoBehaviour
{
    private const string VotePrefix = "!vote ";

    [SerializeField]
    private LootSelection _lootSelection;

    [Header("UI")]
    [SerializeField]
    private LootSelectionVotingCountdownUI _countdown;
    [SerializeField]
    private List<LootSelectionVotingResultUI> _results;

    private Dictionary<string, LootSelectionVotingResultUI> _optionResults = new Dictionary<string, LootSelectionVotingResultUI>();
    private TimedVote _timedVote = null;

    private void Awake()
    {
        foreach (var result in _results)
        {
            // Dictionary.Add throws if two results share a VotingOption.
            _optionResults.Add(result.VotingOption, result);
        }
    }

    private void OnEnable()
    {
        // Keeps the countdown and tallies hidden until a vote actually starts.
        SetVisibility(false);

        _lootSelection.LootModulesInstantiated += OnLootModulesInstantiated;
        _lootSelection.LootModulesDestroyed += ForceEndTimedVote;
        _lootSelection.PicksChanged += ForceEndTimedVote;
    }

    private void OnDisable()
    {
        _lootSelection.LootModulesInstantiated -= OnLootModulesInstantiated;
        _lootSelection.LootModulesDestroyed -= ForceEndTimedVote;
        _lootSelection.PicksChanged -= ForceEndTimedVote;

        // Ends any running vote so it does not outlive the loot screen.
        ForceEndTimedVote();
    }

    private void OnLootModulesInstantiated()
    {
        // No vote starts while a TutorialManager instance is valid.
        if (!BasicManager<TutorialManager>.IsInstanceValid &&
            BasicManager<TwitchManager>.instance.TryStartTimedVote(VotePrefix,
                                                                   _optionResults.Keys.ToArray(),
                                                                   20,
                                                                   OnTimedVoteCompleted,
                                                                   out var timedVote))
        {
            StartTimedVote(timedVote);
        }
    }

    private void StartTimedVote(TimedVote timedVote)
    {
        if (_timedVote == null)
        {
            _timedVote = timedVote;
            _timedVote.onVoteMadeOrChanged += OnVoteMadeOrChanged;

            SetVisibility(true);

            var localizedStartMessage = "chatmessage-vote-started".Localize();
            BasicManager<TwitchManager>.instance.SendChatMessage($"{localizedStartMessage}: !vote command");

            foreach (var result in _results)
            {
                result.ResetResult();
                // SetVisibility(true) just activated every result, but activeInHierarchy also
                // depends on parents. A result under an inactive parent posts no description.
                if (result.gameObject.activeInHierarchy)
                {
                    BasicManager<TwitchManager>.instance.SendChatMessage(result.GetVoteDescription());
                }
            }

            _countdown.StartCountdown(timedVote);
        }
        else
        {
            // If a vote is already running, the newly started one is ended immediately and the
            // existing one is kept.
            timedVote.EndVote();
            Debug.LogError("Vote already started");
        }
    }

    private void ForceEndTimedVote()
    {
        if (_timedVote != null)
        {
            // Unsubscribes and clears the field so a later StartTimedVote is accepted.
            _timedVote.onVoteMadeOrChanged -= OnVoteMadeOrChanged;
            _timedVote.EndVote();
            _timedVote = null;

            foreach (var result in _results)
            {
                result.ResetResult();
            }

            SetVisibility(false);
        }
    }

    private void SetVisibility(bool isVisible)
    {
        _countdown.gameObject.SetActive(isVisible);

        foreach (var result in _results)
        {
            result.gameObject.SetActive(isVisible);
        }
    }

    private void OnVoteMadeOrChanged(string voter, string voteCurrent, string votePrevious)
    {
        // Starting at 1 means no option is highlighted while all counts are zero. For example,
        // counts 3, 3 and 1 highlight both options with 3, so ties share the highlight.
        int highestVoteCount = 1;
        foreach (var timedVoteResult in _timedVote.results)
        {
            if (timedVoteResult.voteCount > highestVoteCount)
            {
                highestVoteCount = timedVoteResult.voteCount;
            }
        }

        foreach (var timedVoteResult in _timedVote.results)
        {
            bool isHighestVoted = timedVoteResult.voteCount == highestVoteCount;
            // Options were created from _optionResults keys, so each reported option has a
            // matching display.
            _optionResults[timedVoteResult.option].UpdateResult(timedVoteResult.voteCount, isHighestVoted);
        }
    }

    /// <summary>
    /// Completion only posts the ended message. _timedVote stays set until ForceEndTimedVote runs.
    /// </summary>
    private void OnTimedVoteCompleted(Vote vote, List<Vote.Result> results)
    {
        var localizedEndMessage = "chatmessage-vote-ended".Localize();
        BasicManager<TwitchManager>.instance.SendChatMessage(localizedEndMessage);
    }
}
