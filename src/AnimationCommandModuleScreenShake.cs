/*
 * Emits a Cinemachine camera impulse along ModuleRepositionVector, scaled by _impulseStrength, but
 * only when the sequence's target resolves to a Module; any other target produces no shake.
 */
using Cinemachine;
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(CinemachineImpulseSource))]
public class AnimationCommandModuleScreenShake : AnimationCommand
{
    public Vector3 ModuleRepositionVector; 
    /// <summary>
    /// The default 12.5/1000 equals 0.0125, so a vector of (0, 80, 0) yields an impulse of (0, 1,
    /// 0). Min keeps the value from going negative in the inspector.
    /// </summary>
    [SerializeField][Min(0)] private float _impulseStrength = 12.5f / 1000;
    [SerializeField] public CinemachineImpulseSource _impulseSource;

    private void Awake()
    {
        // Replaces any inspector assignment with this GameObject's own source, which
        // RequireComponent ensures exists.
        _impulseSource = GetComponent<CinemachineImpulseSource>();
    }

    public override IEnumerator Execute(BasicSequence sequence)
    {
        if (!conditionConfig.Met(sequence))
        {
            yield break;
        }

        if (delay > 0)
        {
            yield return BasicManager<TimingManager>.instance.WaitForSeconds(delay);
        }

        if (GetReference(sequence) is Module module)
        {
            _impulseSource.GenerateImpulse(ModuleRepositionVector * _impulseStrength);
        }
    }
}
