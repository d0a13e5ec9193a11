/*
 * Module configuration that also supplies combatant data: the asset name, portraits, a
 * turn-graphics animator override and phasing bounds.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ModuleWithTimelineConfiguration", menuName = "Example Studio/Modules/Module with Timeline Configuration")]
public class ModuleWithTimelineConfiguration : ModuleConfiguration, CombatantConfiguration
{
    public string Name => name;
    /// <summary>
    /// The field: SerializeField target serializes each auto-property's backing field, so the value
    /// is saved with the asset.
    /// </summary>
    [field: SerializeField]
    public Sprite SpritePortrait { get; set; }
    [field: SerializeField]
    public Sprite SpritePortraitPowered { get; set; } 
    [field: SerializeField]
    public RuntimeAnimatorController TurnGraphicsOverrideAnimator { get; set; }
    [field: SerializeField]
    public int CombatantSpecificPhasingMinimum { get; set; }
    [field: SerializeField]
    public int CombatantSpecificPhasingMaximum { get; set; }
}
