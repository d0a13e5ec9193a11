/*
 * Shakes a transform's position with a DOTween punch as a sequence step, after the condition check
 * and delay. The transform is either assigned in the inspector or resolved on first use from
 * targetReference. Once found, it is stored in targetTransform and reused by every later run.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class AnimationCommandTweenPunch : AnimationCommand
{
    [SerializeField] private Transform targetTransform;
    [SerializeField] private float strength = 0.1f;
    [SerializeField] private float duration = 0.2f;
    [SerializeField] private int vibrato = 10;
    [SerializeField] private float elasticity = 1f;
    [SerializeField] private Vector3 direction;
    [SerializeField] private Behaviour _lastTarget;

    public override void Start()
    {
        base.Start();

        if (targetTransform == null)
        {
            Debug.LogError("No traget transform set for " + this.name, this);
        }
    }
    /// <summary>
    /// Follows chains of object references until it reaches something that is not a reference. A
    /// Module yields its physical representation's transform, any other object its own transform,
    /// and an empty chain null. The last object reached stays in _lastTarget.
    /// </summary>
    private Transform GetTargetTransform()
    {
        _lastTarget = targetReference;
        while (_lastTarget is IObjectReference)
        {
            _lastTarget = (_lastTarget as IObjectReference).GetReference();
        }

        if (_lastTarget is Module module)
        {
            return (module.RepresentationConfig.PhysicalRepresentation() as ModulePhysicalRepresentation).transform;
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

        // Only the direction of the vector counts. With strength 0.1, a direction of (0, 5, 0)
        // gives a punch of (0, 0.1, 0), and a zero direction gives a zero punch.
        Vector3 punchVector = direction.normalized * strength;

        if (targetTransform == null)
        {
            targetTransform = GetTargetTransform();
        }

        if (targetTransform != null)
        {
            targetTransform.DOPunchPosition(punchVector, duration, vibrato, elasticity);
        }
        else
        {
            Debug.LogWarning("No target transform for " + this.name, this);
        }
    }
}
