/*
 * Voting result for a button option. The highest-voted state toggles an outline object, and the
 * chat description is the option key plus localized text.
 */
using TMPro;
using UnityEngine;

[RequireComponent(typeof(TextMeshProUGUI))]
public class LootSelectionButtonVotingResultUI : LootSelectionVotingResultUI
{
    public override bool IsHighestVoted { set => _buttonOutline.SetActive(value); }

    [SerializeField]
    private GameObject _buttonOutline;

    [SerializeField]
    private string _localizedStringID;

    public override string GetVoteDescription()
    {
        string localizedString = _localizedStringID.Localize();
        // For example, option "2" yields "[2] " followed by the localized string.
        return $"[{VotingOption}] {localizedString}";
    }
}
