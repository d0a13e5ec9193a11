/*
 * Keeps a battle intensity from 0 to 3 that can only rise. It subscribes to HP changes of the
 * first one or two player characters and to turn changes. A higher level is requested when both
 * characters are low, either or both are critical, the clock passes a threshold, or a storm has
 * begun. Boss battles add one to every request, so they begin at 2.
 */
using System;
using UnityEngine;

public class BattleIntensityEvaluation : MonoBehaviour
{
    [SerializeField] private LevelContentBattle _battle;
    public int Intensity { get; private set; }
    private PlayerSquad PlayerSquad { get { return _battle.PlayerSquad; } }
    private bool HasSecondCharacter { get { return PlayerSquad.PlayerCharacters().Count > 1; } }

    public BattleIntensityEvaluation(LevelContentBattle battle)
    {
        _battle = battle;
        Intensity = 0;

        PlayerSquad.PlayerCharacters()[0].HPConfig.CurrentHPChanged += OnCharacterHPChange;
        if (HasSecondCharacter) PlayerSquad.PlayerCharacters()[1].HPConfig.CurrentHPChanged += OnCharacterHPChange;

        BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(OnBattleProgressionChange);

        if (_battle.isBossBattle) RefreshIntensity(1);
    }

    private void RefreshIntensity(int newIntensity)
    {
        // The boss bonus is applied before comparing. Example at intensity 2 in a boss battle: a
        // request of 1 becomes 2, which is not above 2, so nothing changes; a request of 3 becomes
        // 4 and is clamped to 3.
        if (Math.Clamp(_battle.isBossBattle ? newIntensity + 1 : newIntensity, 0, 3) <= Intensity)
        {
            return;
        }

        if (_battle.isBossBattle)
        {
            ++newIntensity;
        }
        
        Intensity = Math.Clamp(newIntensity, 0, 3);
        Debug.Log("Battle intensity is now " + Intensity);
    }

    public void OnCharacterHPChange()
    {
        // Both-low needs a second character, so a single-character squad reaches higher levels
        // only through the critical checks or battle progression.
        if (PlayerSquad.PlayerCharacters()[0].HPConfig.IsLow() && HasSecondCharacter && PlayerSquad.PlayerCharacters()[1].HPConfig.IsLow())
        {
            RefreshIntensity(1);
        }
        if (PlayerSquad.PlayerCharacters()[0].HPConfig.IsCritical() || (HasSecondCharacter && PlayerSquad.PlayerCharacters()[1].HPConfig.IsCritical()))
        {
            RefreshIntensity(2);
        }
        if (PlayerSquad.PlayerCharacters()[0].HPConfig.IsCritical() && HasSecondCharacter && PlayerSquad.PlayerCharacters()[1].HPConfig.IsCritical())
        {
            RefreshIntensity(3);
        }
    }

    public void OnBattleProgressionChange()
    {
        // The threshold is the first player turn time plus the enemy squad's special and gold
        // rating values.
        if (BasicManager<BattleManager>.instance.timeline.CurrentTime >= _battle.timeOfFirstPlayerTurn + _battle.EnemySquadData.ratingConditions.special + _battle.EnemySquadData.ratingConditions.gold)
        {
            RefreshIntensity(1);
        }

        NaturalDisaster storm = _battle.Chapter.naturalDisasters.Find(x => x.Code == "naturaldisaster-storm");

        if (storm != null && BasicManager<BattleManager>.instance.timeline.CurrentTime>= (storm.TurnSystem.specificity as CombatantTurnSystemSpecificityStorm).BeginningOfStorm)
        {
            RefreshIntensity(2);
        }

    }

}
