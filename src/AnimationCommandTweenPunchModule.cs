/*
 * Punches a module's physical representation through that module's own animator instead of
 * tweening a transform directly, after the condition check and delay. Nothing is cached: the
 * module is resolved anew on each call, and a non-module target only logs a warning.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class AnimationCommandTweenPunchModule : AnimationCommand
{
    [SerializeField] private float strength = 0.1f;
    [SerializeField] private float duration = 0.2f;
    [SerializeField] private int vibrato = 10;
    [SerializeField] private float elasticity = 1f;
    [SerializeField] private Vector3 _direction;  
    [SerializeField] private Behaviour _lastTarget;

    /// <summary>
    /// Editor validation that flags a command saved without a target reference.
    /// </summary>
    public void OnValidate()
    {
        if (targetReference == null)
        {
            Debug.LogError("No target  for " + this.name, this);
        }
    }

    /// <summary>
    /// Walks the chain of object references from targetReference and records the final object in
    /// _lastTarget. Returns null unless that object is a Module.
    /// </summary>
    public ModulePhysicalRepresentationAnimator GetModulePhysicalRepresentationAnimations()
    {
        _lastTarget = targetReference;
        while (_lastTarget is IObjectReference)
        {
            _lastTarget = (_lastTarget as IObjectReference).GetReference();
        }

        if (_lastTarget is Module module)
        {
           return module.ModulePhysicalRepresentation.Animations;
        }

        return null;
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

        // The normalised direction is scaled by strength, so _direction (3, 0, 0) with the default
        // 0.1 gives (0.1, 0, 0).
        Vector3 punchVector = _direction.normalized * strength;

        if (GetModulePhysicalRepresentationAnimations() != null)
        {
            GetModulePhysicalRepresentationAnimations().Punch(punchVector, duration, vibrato, elasticity);
        }
        else
        {
            Debug.LogWarning("No module physical representation animations found for " + targetReference.name, this);
        }
    }
}
