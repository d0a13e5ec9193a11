/*
 * Decides whether a target belongs to a chosen squad, judged relative to a rack owner. The allied
 * squad is the owner's own squad, and the enemy squad is its rival in the current battle. The
 * owner reference is resolved once, either directly or through one IObjectReference hop. The
 * target is the optional target reference if it resolves to a squad holder, and otherwise the
 * injected object. Squads are compared with Unity object equality.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class ConditionSquadRelative : Condition
{
    [SerializeField]
    [FormerlySerializedAs("rackOwnerReference")]
    private Basic _rackOwnerReference;
    [SerializeField]
    private Basic _optionalTargetReference;
    public SquadChoice squad;

    public override bool Met(BasicSequence sequence, Basic injectedObject = null)
    {
        // Looking up the enemy squad needs the current battle, so outside battle the check logs an
        // error and fails.
        if (!BasicManager<BattleManager>.instance.CurrentBattleSequence)
        {
            Debug.LogError("[ConditionSquadRelative] Not in battle", (Object)this);
            return false;
        }
        if (!_rackOwnerReference)
        {
            Debug.LogError("[ConditionSquadRelative] No rackOwnerReference", (Object)this);
            return false;
        }
        IHasSquad hasSquad;
        switch (_rackOwnerReference)
        {
            case IHasSquad hasSquad1:
            hasSquad = hasSquad1;
            break;
            // Only one level of reference is followed here, so a reference that points to another
            // reference falls into the default case.
            case IObjectReference objectReference1 when objectReference1.GetReference(sequence) is IHasSquad referencedHasSquad:
            hasSquad = referencedHasSquad;
            break;
            default:
            Debug.LogError("[ConditionSquadRelative] Illegal squad reference", (Object)this);
            return false;
        }
        Squad squad;
        switch (this.squad)
        {
            case SquadChoice.alliedSquad:
            squad = hasSquad.Squad;
            break;
            case SquadChoice.enemySquad:
            squad = BasicManager<BattleManager>.instance.CurrentBattle.RivalSquad(hasSquad.Squad);
            break;
            default:
            Debug.LogError("[ConditionSquadRelative] Error getting relative squad", (Object)this);
            return false;
        }
        if ((Object)_optionalTargetReference != (Object)null)
        {
            // There is no default case, so a target reference that resolves to no squad holder
            // falls through to the injected object below.
            switch (_optionalTargetReference)
            {
                case IHasSquad hasSquad2:
                return (Object)hasSquad2.Squad == (Object)squad;
                case IObjectReference objectReference2 when objectReference2.GetReference(sequence) is IHasSquad targetHasSquad:
                return (Object)targetHasSquad.Squad == (Object)squad;
            }
        }
        // The injected object is the fallback target; if it has no squad the condition is not
        // met.
        IHasSquad hasSquad3 = injectedObject as IHasSquad;
        return hasSquad3 != null && (Object)hasSquad3.Squad == (Object)squad;
    }
}
