/*
 * Plays the visual feedback of a loot selection: an effect and a punch on the socket when a loot
 * module appears, an effect on the module the player picks, and lock animations on the other
 * sockets. Instantiation feedback also starts each configured animation command as a coroutine
 * against the loot selection's sequence. LootSelectionSequence reads WaitBeforeModuleInstantiation
 * before it creates the modules.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class LootSelectionAnimations : Basic
{
    [SerializeField]
    private LootSelection _lootSelection;


    [Header("Animations")]
    [SerializeField]
    private GameObject _vfxOnPickedModule;
    [SerializeField]
    private GameObject _vfxOnInstantiatedModule;
    [SerializeField]
    private Vector3 _lootSocketPunchVector = new Vector3(-0.02f, -0.12f, 0);
    [SerializeField]
    private float _lootSocketPunchDuration = 0.1f;
    [SerializeField]
    List<AnimationCommand> _animationCommandsOnModuleInstantiation = new List<AnimationCommand>();
    [SerializeField]
    public float WaitBeforeModuleInstantiation = 0.3f;
    [SerializeField]
    public float WaitBetweenModuleInstantiations = 0.3f;
    
    public void PerformAnimationsOnInstantiatedModule(Module instantiatedModule)
    {
        if (_vfxOnInstantiatedModule != null)
        {
            GameObject particleEffect = Instantiate(_vfxOnInstantiatedModule);
            // The effect is placed as a sibling of the socket's physical representation, at its
            // position, so it does not move with the punch below.
            particleEffect.transform.SetParent(instantiatedModule.SocketPlacement.Socket.PhysicalRepresentation().transform.parent);
            particleEffect.transform.position = instantiatedModule.SocketPlacement.Socket.PhysicalRepresentation().transform.position;
        }

        // Punches the socket by the configured offset over the set duration with vibrato 10. The
        // DOTween punch returns the socket to its start position.
        instantiatedModule.SocketPlacement.Socket.PhysicalRepresentation().transform.DOPunchPosition(_lootSocketPunchVector,
            _lootSocketPunchDuration, 10);

        foreach (AnimationCommand command in _animationCommandsOnModuleInstantiation)
        {
            // Each command runs as its own coroutine, and this method does not wait for any of
            // them.
            StartCoroutine(command.Execute(_lootSelection.LootSequence));
        }
    }

    public void SpawnVFXOnPickedModule(Module pickedModule)
    {
        if (_vfxOnPickedModule != null)
        {
            GameObject particleEffect = Instantiate(_vfxOnPickedModule);
            // Unlike the instantiation effect, this one is parented to the module's representation
            // at zero local offset, so it moves with the module.
            particleEffect.transform.SetParent(pickedModule.RepresentationConfig.PhysicalRepresentation().transform);
            particleEffect.transform.localPosition = Vector3.zero;
        }
    }

    public IEnumerator PlayBarringAnimations(Module pickedModule)
    {
        yield return BasicManager<TimingManager>.instance.WaitForSeconds(0.2f);

        // After a 0.2 s pause, every other socket that holds a module plays its lock sound and
        // turns on its loot locks and chains, one socket every 0.2 s. The cast expects loot
        // sockets to use the loot physical specificity.
        foreach (SocketModule socket in _lootSelection.ModuleRack.Sockets.Where(x => x.Module && x.Module != pickedModule))
        {
            socket.SoundConfig.Play("lock");
            (socket.PhysicalRepresentation().specificity as SocketModuleRepresentationPhysicalSpecificityLoot).LocksAndChains.enabled = true;
            
            yield return BasicManager<TimingManager>.instance.WaitForSeconds(0.2f);
        }
    }

}
