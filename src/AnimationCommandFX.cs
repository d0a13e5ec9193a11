/*
 * Spawns a copy of a prefab as a visual effect and attaches it to the sequence's resolved target,
 * after the condition check and delay. The copy is kept in fxInstance, so each run replaces the
 * reference to the previous one. Placement depends on the target's runtime type: modules and jacks
 * are parented to their socket's physical representation but positioned at their own, while any
 * other representable is parented to its own representation at zero local offset.
 */
using UnityEngine;
using System.Collections;

public class AnimationCommandFX : AnimationCommand
{
    public GameObject fxPrefab;
    public GameObject fxInstance;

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

        Behaviour target = GetReference(sequence);

        // The copy is created before the target check and destroyed again when there is no target
        // or the target type is not handled. Its name is set to the prefab's so it carries no
        // "(Clone)" suffix.
        fxInstance = Instantiate(fxPrefab);
        fxInstance.name = fxPrefab.name;

        if (!target)
        {
            sequence.LogLine("[AnimationCommandFX] No target found for " + fxPrefab.name + " on " + sequence.name, LogType.status);
            Destroy(fxInstance.gameObject);
            yield break;
        }

        switch (target)
        {
            // Cases are tried top to bottom, so a Module or Jack is handled here even if it would
            // also match the IRepresentable case below.
            case Module module:
                fxInstance.transform.SetParent(module.SocketPlacement.Socket.RepresentationConfig.PhysicalRepresentation().transform);
                // World position is set after parenting, so the effect sits exactly on the
                // module's representation while following the socket. Rotation and scale are then
                // reset relative to the socket.
                fxInstance.transform.position = module.RepresentationConfig.PhysicalRepresentation().transform.position;
                fxInstance.transform.localRotation = Quaternion.Euler(Vector3.zero);
                fxInstance.transform.localScale = Vector3.one;
                break;
            case Jack jack:
                fxInstance.transform.SetParent(jack.Module.SocketPlacement.Socket.RepresentationConfig.PhysicalRepresentation().transform);
                fxInstance.transform.position = jack.RepresentationConfig.PhysicalRepresentation().transform.position;
                fxInstance.transform.localRotation = Quaternion.Euler(Vector3.zero);
                fxInstance.transform.localScale = Vector3.one;
                break;
            case IRepresentable representable:
                fxInstance.transform.SetParent(representable.RepresentationConfig.PhysicalRepresentation().transform);
                fxInstance.transform.localPosition = Vector3.zero;
                fxInstance.transform.localRotation = Quaternion.Euler(Vector3.zero);
                fxInstance.transform.localScale = Vector3.one;
                break;
            default:
                Debug.LogError("[AnimationCommandFX] Illegal target type", this);
                Destroy(fxInstance.gameObject);
                break;
        }
    }
}
