/*
 * Turn icon that is visible only while the represented combatant carries the stasis status effect
 * assigned in the inspector. Visibility is refreshed on each status change of the combatant's
 * status effect bucket. Combatants without status effects are never shown and hook nothing.
 */
using Artees.UnitySpriteOutlineAndGlow;
using Cinemachine;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class TurnUIIconStasis : IconSpecificity, ISubordinateUI
{
    [FormerlySerializedAs("superordinateRepresentation")] [SerializeField] private BasicVisual _superordinateRepresentation;
    [SerializeField] private StatusEffectConfig _statusEffectStasis;
    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;
    public TurnUI TurnUI => SuperordinateRepresentation as TurnUI;
    public ICombatant Combatant => RepresentedObject as ICombatant;

    public override bool IsVisible
    {
        get
        {
            IHasStatusEffects combatMember = Combatant as IHasStatusEffects;
            // Combatants that do not implement IHasStatusEffects, and a null represented object,
            // give false.
            return combatMember != null && combatMember.StatusEffectBucket.HasStatusEffect(_statusEffectStasis, false);
        }
    }
    
    public override void Start()
    {
        base.Start();
        if (Combatant is IHasStatusEffects combatMember)
        {
            combatMember.StatusEffectBucket.statusChanged.AddListener(_icon.RefreshVisibility);
        }
    }
    
    public override void OnDestroy()
    {
        base.OnDestroy();
        if (Combatant is IHasStatusEffects combatMember)
        {
            combatMember.StatusEffectBucket.statusChanged.RemoveListener(_icon.RefreshVisibility);
        }
    }
}
