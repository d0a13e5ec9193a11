/*
 * Base for the behaviour of an unlocked structure: it logs an error when no structure is assigned,
 * and its default Open just yields one frame.
 */
using System.Collections;
using UnityEngine;

public class CampStructureSpecificity : MonoBehaviour
{
    [SerializeField] protected CampStructure _campStructure;
    
    public virtual void Start()
    {
        if (!_campStructure)
        {
            Debug.LogError("No CampStructure found", this);
        }
    }

    public virtual IEnumerator Open(LevelSequenceCampVisit campVisit)
    {
        yield return null;
    }
}
