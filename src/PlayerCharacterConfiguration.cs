using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// Information for player characters.
/// The configuration is used to establish a character instance using the factories.
/// This is the place to put any design related information needed for a character.
/// Ideally don't create new classes for individual characters. That's what configurations are for.
/// </summary>
[CreateAssetMenu(fileName = "PlayerCharacterConfiguration", menuName = "Example Studio/Player Characters/Player Character Configuration")]
public class PlayerCharacterConfiguration : CharacterConfiguration
{
    public CharacterModuleUnlockController ModuleUnlockController
    {
        get { return BasicManager<ProgressionManager>.instance.GetUnlockController(this); }
    }

    public Sprite SpriteBodyRegular;

    [FormerlySerializedAs("spriteHurt")]
    public Sprite SpriteBodyHurt;
    
    public AnimatorOverrideController SelectionScreenSpriteAnimator;

    public int BattleRatingHandicap;

    public GameScope earliestLegalScope;

    public bool IsLegal()
    {
        // A character is legal when its earliest scope is at or below the current character scope.
        return earliestLegalScope <= BasicManager<ScopeManager>.instance.CharacterScope;
    }

    public bool IsLocked()
    {
        // AllUnlocked mode checks legality only. Any other mode also requires the current cycle to
        // list this character as unlocked. When there is no current cycle, only legality counts.
        switch(BasicManager<ScopeManager>.instance.UnlockMode)
        {
            case UnlockMode.AllUnlocked:
                return !IsLegal(); 
            
            case UnlockMode.Unlocks:
            default:
                return !IsLegal() || (BasicManager<ProgressionManager>.instance.CurrentCycle
                                  && ! BasicManager<ProgressionManager>.instance.CurrentCycle.CycleData.UnlockedCharacters.Contains(this));
        }
    }

    public CharacterModuleUnlockTable ModuleUnlockTable;

}
