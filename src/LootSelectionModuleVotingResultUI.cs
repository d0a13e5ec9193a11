/*
 * Voting result tied to a loot module socket. The highest-voted state toggles that socket's
 * outline, and the description pairs the option key with the module's name.
 */
using TMPro;
using UnityEngine;

[RequireComponent(typeof(TextMeshProUGUI))]
public class LootSelectionModuleVotingResultUI : LootSelectionVotingResultUI
{
    [SerializeField]
    private SocketModuleRepresentationPhysicalSpecificityLoot _socketModuleRepresentation;

    public override bool IsHighestVoted { set => _socketModuleRepresentation.Outline.SetActive(value); }

    public override string GetVoteDescription()
    {
        var module = _socketModuleRepresentation.Socket.Module;
        return $"[{VotingOption}] {module.Name()}";
    }
}
