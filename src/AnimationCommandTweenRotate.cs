/*
 * Rotates a transform to the absolute Euler angles in rotationVector with an elastic ease, after
 * the condition check and delay. Without an assigned transform, it takes the container of the
 * module that targetReference resolves to for this sequence, and keeps that choice for later runs.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.Serialization;

public class AnimationCommandTweenRotate : AnimationCommand
{
    [SerializeField] [FormerlySerializedAs("targetTransform")] private Transform _targetTransform;
    [SerializeField] private float duration = 0.2f;
    [SerializeField] private int vibrato = 10;
    [SerializeField] private float elasticity = 1f;
    [SerializeField] private Vector3 rotationVector;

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

        if(_targetTransform == null && targetReference != null)
        {
            if(targetReference is IObjectReference objectReference)
            {
                if(objectReference.GetReference(sequence) is Module module)
                {
                    _targetTransform = (module.RepresentationConfig.PhysicalRepresentation() as ModulePhysicalRepresentation).container;

                }
            }
        }

        if (_targetTransform != null)
        {
            // Elasticity is passed as the OutElastic amplitude and vibrato as its period. If no
            // transform could be found, the step ends silently.
            _targetTransform.DORotate(rotationVector, duration, RotateMode.Fast).SetEase(Ease.OutElastic,elasticity,vibrato);
        }
    }
}
