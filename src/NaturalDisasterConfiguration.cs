/*
 * ScriptableObject asset, created from the editor's asset menu, that configures a natural
 * disaster. Its name is the asset name, and it holds portrait sprites, an animator override for
 * turn graphics and a combatant-specific phasing range.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NaturalDisasterConfiguration", menuName = "Sample Studio/Natural Disasters/Natural Disaster Configuration")]
public class NaturalDisasterConfiguration : EntityConfiguration, CombatantConfiguration
{
    //Identity
    public string Name => base.name;
    /// <summary>
    /// field:SerializeField makes Unity serialize the auto-property backing fields, so these values
    /// are edited in the inspector.
    /// </summary>
    [field:SerializeField] public Sprite SpritePortrait {get; set;}=default;
    [field:SerializeField] public Sprite SpritePortraitPowered {get; set;}=default;
        //TURN VARIABLES
    [field:SerializeField] public RuntimeAnimatorController TurnGraphicsOverrideAnimator {get; set;} = default;
    /// <summary>
    /// Both bounds default to zero.
    /// </summary>
    [field:SerializeField] public int CombatantSpecificPhasingMinimum {get;set;} = default;
    [field:SerializeField] public int CombatantSpecificPhasingMaximum {get;set;} = default;
}
