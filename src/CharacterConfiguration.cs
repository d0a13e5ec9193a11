/*
 * Abstract base asset for character data: portraits, an optional animator override for turn
 * graphics, a per-combatant phasing range, and roles.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class CharacterConfiguration : EntityConfiguration, CombatantConfiguration
{
    public new string Name => base.name;
    [field: SerializeField] public Sprite SpritePortrait { get; set; }
    [field: SerializeField] public Sprite SpritePortraitPowered{ get; set; }
    [field: SerializeField] public RuntimeAnimatorController TurnGraphicsOverrideAnimator { get; set; }
    [field: SerializeField] public int CombatantSpecificPhasingMinimum { get; set; }
    [field: SerializeField] public int CombatantSpecificPhasingMaximum { get; set; }
    public List<CharacterRole> Roles = new List<CharacterRole>();

    /// <summary>
    /// Defaults to the asset name; Character builds its name, short name and description keys from
    /// this value.
    /// </summary>
    public virtual string LocalizationString => Name;
}
