/*
 * Links AchievementTrackers to Steam achievements, using each tracker's Name as the Steam
 * achievement API name. When Steam delivers user stats, OnUserStatsReceived builds the trackers.
 * One tracker covers energy generated in a single battle turn, and TrackCharacterRunAchievements
 * adds a hard and an impossible run-win tracker for each character. Every tracker is given this
 * manager, and the set filled by AddAchievementTracker is the only place this class keeps them.
 * ForceEvaluateAchievements evaluates that set, while GetIsAchievementUnlocked and
 * UnlockAchievement query and set Steam state. Both return false whenever Steam is not
 * initialized.
 */
using Steamworks;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SteamAchievementManager : IAchievementManager
{
  public StatsManager StatsManager { get; }

  /// <summary>
  /// A HashSet rejects duplicates: adding a tracker that is already present, or removing one that
  /// is absent, returns false and logs an error instead of throwing.
  /// </summary>
  private readonly HashSet<AchievementTracker> _achievementTrackers = new HashSet<AchievementTracker>();

  /// <summary>
  /// The callback is held in a field so it stays referenced for as long as the manager exists.
  /// </summary>
  private readonly Callback<UserStatsReceived_t> _userStatsReceived;

  public SteamAchievementManager(StatsManager statsManager)
  {
    StatsManager = statsManager;

    // OnUserStatsReceived runs on every UserStatsReceived_t callback, so each delivery builds a
    // fresh set of trackers.
    _userStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
  }

  public void AddAchievementTracker(AchievementTracker achievementTracker)
  {
    if (!_achievementTrackers.Add(achievementTracker))
    {
      Debug.LogError("Failed to add achievement tracker " + achievementTracker.Name);
    }
  }

  public void RemoveAchievementTracker(AchievementTracker achievementTracker)
  {
    if (!_achievementTrackers.Remove(achievementTracker))
    {
      Debug.LogError("Failed to remove achievement tracker " + achievementTracker.Name);
    }
  }

  public void ForceEvaluateAchievements()
  {
    // The loop iterates over a ToList snapshot, so a tracker can add or remove trackers during
    // Evaluate without breaking enumeration.
    foreach (AchievementTracker achievementTracker in _achievementTrackers.ToList())
    {
      achievementTracker.Evaluate();
    }
  }

  public bool GetIsAchievementUnlocked(AchievementTracker achievementTracker)
  {
    // The method returns false when Steam is not initialized or the query fails, so callers cannot
    // tell a locked achievement from an unavailable one.
    bool achieved = false;
    if (SteamManager.Initialized)
    {
      if (!SteamUserStats.GetAchievement(achievementTracker.Name, out achieved))
      {
        Debug.LogWarning("Failed to get Steam achievememt: " + achievementTracker.Name);
      }
    }
    return achieved;
  }

  public bool UnlockAchievement(AchievementTracker achievementTracker)
  {
    bool success = false;
    if (SteamManager.Initialized)
    {
      // After a successful SetAchievement, StoreStats uploads the change. The returned success
      // reflects the SetAchievement result only.
      if (SteamUserStats.SetAchievement(achievementTracker.Name))
      {
        SteamUserStats.StoreStats();
        success = true;
      }
      else
      {
        Debug.LogError("Failed to set Steam achievememt: " + achievementTracker.Name);
      }
    }
    else
    {
      Debug.LogWarning("Failed to unlock achievement " + achievementTracker.Name + ". Steam not initialized");
    }
    return success;
  }

  private void OnUserStatsReceived(UserStatsReceived_t param)
  {
    // This tracker watches EnergyGenerated during the BattleTurn phase. With 2 energy generated
    // the condition is false, and the third energy point in the same turn makes it true.
    new AchievementTracker("generate_three_energy_in_one_turn", this, StatsManager.TrackingPhase.BattleTurn, StatsManager.StatId.EnergyGenerated, x => x.EnergyGenerated >= 3);
    // The run-win trackers are created only after the turn tracker, inside the same stats
    // callback.
    TrackCharacterRunAchievements();
  }

  private void TrackCharacterRunAchievements()
  {
    // Each run-win condition takes the run-phase stats and requires four things: RunsWon above
    // zero, an existing current run, a squad member with the given character config name, and an
    // exact difficulty match. A won hard run with that character satisfies only the hard tracker,
    // not the impossible one.
    new AchievementTracker("win_run_johnson_hard", this, StatsManager.TrackingPhase.Run, StatsManager.StatId.RunsWon, x =>
    {
      // The currentRun check uses Unity's implicit bool and must come before currentRun is
      // dereferenced on the next line.
      if (x.RunsWon <= 0 || !RunManager.instance.currentRun) return false;
      return RunManager.instance.currentRun.playerSquad.PlayerCharacters().Any(playerCharacter => playerCharacter.CharacterConfiguration.Name == "playercharacter-slopperjohnson") && RunManager.instance.currentRun.DifficultyConfiguration.description == DifficultySettingDescription.hard;
    });

    // The impossible variant differs from the hard one only in the difficulty it compares against.
    new AchievementTracker("win_run_johnson_impossible", this, StatsManager.TrackingPhase.Run, StatsManager.StatId.RunsWon, x =>
    {
      if (x.RunsWon <= 0 || !RunManager.instance.currentRun) return false;
      return RunManager.instance.currentRun.playerSquad.PlayerCharacters().Any(playerCharacter => playerCharacter.CharacterConfiguration.Name == "playercharacter-slopperjohnson") && RunManager.instance.currentRun.DifficultyConfiguration.description == DifficultySettingDescription.impossible;
    });

    // The character is matched by CharacterConfiguration.Name, not by the achievement name, so the
    // two strings are kept separately for every pair.
    new AchievementTracker("win_run_jackson_hard", this, StatsManager.TrackingPhase.Run, StatsManager.StatId.RunsWon, x =>
    {
      if (x.RunsWon <= 0 || !RunManager.instance.currentRun) return false;
      return RunManager.instance.currentRun.playerSquad.PlayerCharacters().Any(playerCharacter => playerCharacter.CharacterConfiguration.Name == "playercharacter-slopperjackson") && RunManager.instance.currentRun.DifficultyConfiguration.description == DifficultySettingDescription.hard;
    });

    new AchievementTracker("win_run_jackson_impossible", this, StatsManager.TrackingPhase.Run, StatsManager.StatId.RunsWon, x =>
    {
      if (x.RunsWon <= 0 || !RunManager.instance.currentRun) return false;
      return RunManager.instance.currentRun.playerSquad.PlayerCharacters().Any(playerCharacter => playerCharacter.CharacterConfiguration.Name == "playercharacter-slopperjackson") && RunManager.instance.currentRun.DifficultyConfiguration.description == DifficultySettingDescription.impossible;
    });

    // Kimmy's trackers match the config name "playercharacter-kimmy".
    new AchievementTracker("win_run_kimmy_hard", this, StatsManager.TrackingPhase.Run, StatsManager.StatId.RunsWon, x =>
    {
      if (x.RunsWon <= 0 || !RunManager.instance.currentRun) return false;
      return RunManager.instance.currentRun.playerSquad.PlayerCharacters().Any(playerCharacter => playerCharacter.CharacterConfiguration.Name == "playercharacter-kimmy") && RunManager.instance.currentRun.DifficultyConfiguration.description == DifficultySettingDescription.hard;
    });

    new AchievementTracker("win_run_kimmy_impossible", this, StatsManager.TrackingPhase.Run, StatsManager.StatId.RunsWon, x =>
    {
      if (x.RunsWon <= 0 || !RunManager.instance.currentRun) return false;
      return RunManager.instance.currentRun.playerSquad.PlayerCharacters().Any(playerCharacter => playerCharacter.CharacterConfiguration.Name == "playercharacter-kimmy") && RunManager.instance.currentRun.DifficultyConfiguration.description == DifficultySettingDescription.impossible;
    });

    // Here the achievement name uses "asha" while the character is matched by the config name
    // "playercharacter-ninja".
    new AchievementTracker("win_run_asha_hard", this, StatsManager.TrackingPhase.Run, StatsManager.StatId.RunsWon, x =>
    {
      if (x.RunsWon <= 0 || !RunManager.instance.currentRun) return false;
      return RunManager.instance.currentRun.playerSquad.PlayerCharacters().Any(playerCharacter => playerCharacter.CharacterConfiguration.Name == "playercharacter-ninja") && RunManager.instance.currentRun.DifficultyConfiguration.description == DifficultySettingDescription.hard;
    });

    new AchievementTracker("win_run_asha_impossible", this, StatsManager.TrackingPhase.Run, StatsManager.StatId.RunsWon, x =>
    {
      if (x.RunsWon <= 0 || !RunManager.instance.currentRun) return false;
      return RunManager.instance.currentRun.playerSquad.PlayerCharacters().Any(playerCharacter => playerCharacter.CharacterConfiguration.Name == "playercharacter-ninja") && RunManager.instance.currentRun.DifficultyConfiguration.description == DifficultySettingDescription.impossible;
    });

    new AchievementTracker("win_run_alice_hard", this, StatsManager.TrackingPhase.Run, StatsManager.StatId.RunsWon, x =>
    {
      if (x.RunsWon <= 0 || !RunManager.instance.currentRun) return false;
      return RunManager.instance.currentRun.playerSquad.PlayerCharacters().Any(playerCharacter => playerCharacter.CharacterConfiguration.Name == "playercharacter-alice") && RunManager.instance.currentRun.DifficultyConfiguration.description == DifficultySettingDescription.hard;
    });

    new AchievementTracker("win_run_alice_impossible", this, StatsManager.TrackingPhase.Run, StatsManager.StatId.RunsWon, x =>
    {
      if (x.RunsWon <= 0 || !RunManager.instance.currentRun) return false;
      return RunManager.instance.currentRun.playerSquad.PlayerCharacters().Any(playerCharacter => playerCharacter.CharacterConfiguration.Name == "playercharacter-alice") && RunManager.instance.currentRun.DifficultyConfiguration.description == DifficultySettingDescription.impossible;
    });

    // Any squad member matching is enough, so a squad that also contains other characters still
    // qualifies.
    new AchievementTracker("win_run_plasmamech_hard", this, StatsManager.TrackingPhase.Run, StatsManager.StatId.RunsWon, x =>
    {
      if (x.RunsWon <= 0 || !RunManager.instance.currentRun) return false;
      return RunManager.instance.currentRun.playerSquad.PlayerCharacters().Any(playerCharacter => playerCharacter.CharacterConfiguration.Name == "playercharacter-plasmamech") && RunManager.instance.currentRun.DifficultyConfiguration.description == DifficultySettingDescription.hard;
    });

    new AchievementTracker("win_run_plasmamech_impossible", this, StatsManager.TrackingPhase.Run, StatsManager.StatId.RunsWon, x =>
    {
      if (x.RunsWon <= 0 || !RunManager.instance.currentRun) return false;
      return RunManager.instance.currentRun.playerSquad.PlayerCharacters().Any(playerCharacter => playerCharacter.CharacterConfiguration.Name == "playercharacter-plasmamech") && RunManager.instance.currentRun.DifficultyConfiguration.description == DifficultySettingDescription.impossible;
    });

    new AchievementTracker("win_run_nomad_hard", this, StatsManager.TrackingPhase.Run, StatsManager.StatId.RunsWon, x =>
    {
      if (x.RunsWon <= 0 || !RunManager.instance.currentRun) return false;
      return RunManager.instance.currentRun.playerSquad.PlayerCharacters().Any(playerCharacter => playerCharacter.CharacterConfiguration.Name == "playercharacter-nomad") && RunManager.instance.currentRun.DifficultyConfiguration.description == DifficultySettingDescription.hard;
    });

    new AchievementTracker("win_run_nomad_impossible", this, StatsManager.TrackingPhase.Run, StatsManager.StatId.RunsWon, x =>
    {
      if (x.RunsWon <= 0 || !RunManager.instance.currentRun) return false;
      return RunManager.instance.currentRun.playerSquad.PlayerCharacters().Any(playerCharacter => playerCharacter.CharacterConfiguration.Name == "playercharacter-nomad") && RunManager.instance.currentRun.DifficultyConfiguration.description == DifficultySettingDescription.impossible;
    });

    // The achievement name uses "jessy" while the match is on the config name
    // "playercharacter-runner".
    new AchievementTracker("win_run_jessy_hard", this, StatsManager.TrackingPhase.Run, StatsManager.StatId.RunsWon, x =>
    {
      if (x.RunsWon <= 0 || !RunManager.instance.currentRun) return false;
      return RunManager.instance.currentRun.playerSquad.PlayerCharacters().Any(playerCharacter => playerCharacter.CharacterConfiguration.Name == "playercharacter-runner") && RunManager.instance.currentRun.DifficultyConfiguration.description == DifficultySettingDescription.hard;
    });

    new AchievementTracker("win_run_jessy_impossible", this, StatsManager.TrackingPhase.Run, StatsManager.StatId.RunsWon, x =>
    {
      if (x.RunsWon <= 0 || !RunManager.instance.currentRun) return false;
      return RunManager.instance.currentRun.playerSquad.PlayerCharacters().Any(playerCharacter => playerCharacter.CharacterConfiguration.Name == "playercharacter-runner") && RunManager.instance.currentRun.DifficultyConfiguration.description == DifficultySettingDescription.impossible;
    });

    // The Sol pair is the last one created, and all trackers follow the same phase, stat and guard
    // pattern.
    new AchievementTracker("win_run_sol_hard", this, StatsManager.TrackingPhase.Run, StatsManager.StatId.RunsWon, x =>
    {
      if (x.RunsWon <= 0 || !RunManager.instance.currentRun) return false;
      return RunManager.instance.currentRun.playerSquad.PlayerCharacters().Any(playerCharacter => playerCharacter.CharacterConfiguration.Name == "playercharacter-sol") && RunManager.instance.currentRun.DifficultyConfiguration.description == DifficultySettingDescription.hard;
    });

    new AchievementTracker("win_run_sol_impossible", this, StatsManager.TrackingPhase.Run, StatsManager.StatId.RunsWon, x =>
    {
      if (x.RunsWon <= 0 || !RunManager.instance.currentRun) return false;
      return RunManager.instance.currentRun.playerSquad.PlayerCharacters().Any(playerCharacter => playerCharacter.CharacterConfiguration.Name == "playercharacter-sol") && RunManager.instance.currentRun.DifficultyConfiguration.description == DifficultySettingDescription.impossible;
    });
  }
}
