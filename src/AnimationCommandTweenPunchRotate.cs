/*
 * Applies a DOTween rotation punch of _rotationVector to a transform, after the condition check
 * and delay. The transform is either assigned in the inspector or resolved on first use from
 * targetReference, then kept in _targetTransform for later runs.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class AnimationCommandTweenPunchRotate : AnimationCommand
{
    [SerializeField] private Transform _targetTransform;
    [SerializeField] private float _duration = 0.2f;
    [SerializeField] private int _vibrato = 10;
    [SerializeField] private float _elasticity = 1f;
    [SerializeField] private Vector3 _rotationVector;
    [SerializeField] private Behaviour _lastTarget;

    private Transform GetTargetTransform()
    {
        _lastTarget = targetReference;
        // Follows chains of object references to the final object, which stays recorded in
        // _lastTarget.
        while (_lastTarget is IObjectReference)
        {
            _lastTarget = (_lastTarget as IObjectReference).GetReference();
        }

        if (_lastTarget is Module module)
        {
            // For a module, the punch goes to the parent of its physical representation rather
            // than the representation itself, so everything under that parent rotates together.
            return (module.RepresentationConfig.PhysicalRepresentation() as ModulePhysicalRepresentation).transform.parent;
        }
        else if (_lastTarget != null)
        {
            return _lastTarget.transform;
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

        if (_targetTransform == null)
        {
            _targetTransform = GetTargetTransform();
        }
    

        if (_targetTransform != null)
        {
           _targetTransform.DOPunchRotation(_rotationVector, _duration, _vibrato, _elasticity);
        }
        else
        {
            Debug.LogWarning("No target transform for " + this.name, this);
        }
    }
}
