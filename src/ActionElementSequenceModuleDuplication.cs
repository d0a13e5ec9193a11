/*
 * Copies a referenced module by converting it to its data object and instantiating a new module
 * from that data. The copy goes into a free socket on the original's rack, or to the player squad
 * when there is none. It is marked as the player's and stored on the element. Element flags
 * control the generation method and the creation hook, and a timeline copy gets an upcoming turn.
 */
using System.Collections;
using UnityEngine;

public class ActionElementSequenceModuleDuplication : ActionElementSequence
{
    [SerializeField] private Module _moduleToBeDuplicated;
    [SerializeField] private DataObjectModule _moduleDataToDuplicate;
    [SerializeField] private Module _duplicatedModule;

    public ActionElementModuleDuplication ActionElementModuleDuplication()
    {
        return this.ActionElement as ActionElementModuleDuplication;
    }

    public override void Start()
    {
        base.Start();
        name = "Module Duplication Sequence ";
    }

    protected override IEnumerator Content()
    {
        _moduleToBeDuplicated = (ActionElementModuleDuplication().moduleReference as IObjectReference).GetReference(this) as Module;
        _moduleDataToDuplicate = _moduleToBeDuplicated.ToDataObject() as DataObjectModule;

        _duplicatedModule = BasicManager<ModuleFactory>.instance.InstantiateModule(_moduleDataToDuplicate);

        // The original must sit on a rack, because its rack decides where the copy is placed.
        if (_moduleToBeDuplicated.SocketPlacement.Rack.HasEmptySocket(_duplicatedModule))
        {
            _duplicatedModule.SocketPlacement.SetToRack(_moduleToBeDuplicated.SocketPlacement.Rack, zaltavelalPosition: ModuleSocketPlacement.PreferedPositionZaltavelal.center, playSound: true);
        }
        else
        {
            BasicManager<RunManager>.instance.currentRun.playerSquad.Receive(_duplicatedModule);
        }

        _duplicatedModule.ModuleTrading.BelongsToPlayer = true;
        // The copy is recorded on the action element and stays there until the next duplication
        // overwrites it.
        ActionElementModuleDuplication().lastCreatedModule = _duplicatedModule;

        if (ActionElementModuleDuplication().triggerOnGenerationMethod)
        {
            _duplicatedModule.OnGeneration();
        }

        if (ActionElementModuleDuplication().dontTriggerCreationEvent == false)
        {
            BasicManager<HookManager>.instance.onModuleCreation.Invoke(this);
        }

        // Unlike module creation, this step does not save the turn order after the new turn is
        // set.
        if (_duplicatedModule is ModuleWithTimeline)
        {
            ModuleWithTimeline module = _duplicatedModule as ModuleWithTimeline;
            BattleTurn turn = module.TurnSystem.CreateTurn(BasicManager<BattleManager>.instance.CurrentBattleSequence, BasicManager<BattleManager>.instance.timeline.CurrentTime, module.TurnSystem.InitialPhasing);
            module.TurnSystem.UpcomingTurn = turn;
        }

        if (Timing().beforeResolution > 0)
        {
            yield return StartCoroutine(BasicManager<TimingManager>.instance.WaitForSeconds(Timing().beforeResolution));
        }

        if (subSequences.Count > 0)
        {
            yield return StartCoroutine(ResolveSubsequences());
        }
    }
}
