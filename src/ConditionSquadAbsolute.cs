using TimeLoop;
using UnityEngine;

/// <summary>
/// True when the resolved member belongs to the player squad or the battle's enemy squad.
/// </summary>
public class ConditionSquadAbsolute : Condition
{ 
  [SerializeField] private Basic _optionalTargetReference;
  [SerializeField] private SquadChoiceAbsolute squad;

  [SerializeField] private Basic _lastCheckedSquadMember;
  
  /// <summary>
  /// Any choice other than playerSquad means the current battle's enemy squad.
  /// </summary>
  private Squad GetSquad()
  {
    // Player squad
    if (squad == SquadChoiceAbsolute.playerSquad)
    {
      return BasicManager<RunManager>.instance.currentRun.playerSquad;
    }

    // Enemy squad
    return BasicManager<BattleManager>.instance.CurrentBattle.EnemySquad;
  }

  public override bool Met(BasicSequence sequence, Basic injectedObject = null)
  {
    _lastCheckedSquadMember = null;

    // A core, no reference needed
    if (_optionalTargetReference && _optionalTargetReference is IHasSquad)
    {
      _lastCheckedSquadMember = _optionalTargetReference;
    }

    // A reference, or more if we got lucky
    else if (_optionalTargetReference && _optionalTargetReference is IObjectReference)
    {
      _lastCheckedSquadMember = _optionalTargetReference;
      while (_lastCheckedSquadMember is IObjectReference basic)
      {
        _lastCheckedSquadMember = basic.GetReference(sequence);
      }
    }

    // No usable target referenced, does a target exist in the context?
    else if (injectedObject && injectedObject is IHasSquad)
    {
      _lastCheckedSquadMember = injectedObject;
    }
    
    
    // If no branch matched, there is no member to check here.
    if (!_lastCheckedSquadMember)
    {
      Debug.LogError("[ConditionSquadAbsolute] No squad member to check", this);
      return false;
    }
    
    
    
    if (_lastCheckedSquadMember is IHasSquad hasSquad2)
    {
      // In target squad
      return hasSquad2.Squad == GetSquad();
    }
    
    Debug.LogError("[ConditionSquadAbsolute] " + _lastCheckedSquadMember + " does not implement IHasSquad", this);
    return false;
  }
}
