/*
 * Pairs a module with the successful runs needed to unlock it, converted to rounded points.
 */
using UnityEngine;

[System.Serializable]
public class ModuleUnlockRequirement
{
    public ModuleConfiguration Module;
    public float SuccessfulRunsToUnlock;
    public int PointsToUnlock { get { return Mathf.RoundToInt((SuccessfulRunsToUnlock * ProgressionManager.SuccessfulRunPointEquivalent)); } }
}
