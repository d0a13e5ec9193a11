/*
 * Asset holding a camp structure's unlock rules: the earliest game scope in which it is legal, its
 * plasma cost, and its prerequisite structures. Legality is compared against the scope manager's
 * current module scope, and the unlock state comes from the progression manager.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

[CreateAssetMenu(fileName = "CampStructureConfiguration", menuName = "BrataVia/Camp/Camp Structure Configuration")]
public class CampStructureConfiguration : EntityConfiguration
{
    [Header("Unlock Information")]
    [SerializeField][FormerlySerializedAs("_earliestLegalScope")] public GameScope EarliestLegalScope;
    public int PlasmaToUnlock;
    public bool IsLegalInScope => EarliestLegalScope <= ScopeManager.instance.ModuleScope;

    public List<CampStructureConfiguration> Prerequisites = new List<CampStructureConfiguration>();
    public CampStructureUnlockController UnlockController => ProgressionManager.instance.GetUnlockController(this);

    /// <summary>
    /// Lazily yields the prerequisites not yet unlocked; an empty result means every prerequisite
    /// is fulfilled.
    /// </summary>
    public IEnumerable<CampStructureConfiguration> UnfulfilledPrerequisites()
    {
        return Prerequisites.Where(p => p.UnlockController.UnlockStatus != UnlockStatus.unlocked);
    }
}
