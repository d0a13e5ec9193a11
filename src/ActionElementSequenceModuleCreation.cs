/*
 * Creates a new module from data and places it in a free socket on the target rack, or otherwise
 * with the player squad. ModuleCreated subscribers receive the module before it is placed. Flags
 * decide whether the generation method and the creation hook run. A timeline module gets an
 * upcoming turn at the current time before the delay and subsequences run.
 */
using System.Collections;
using UnityEngine;

public class ActionElementSequenceModuleCreation : ActionElementSequence
{
    public DataObjectModule ModuleData;

    [SerializeField] public ModuleRack TargetRack;

    [SerializeField] public bool PutIntoBackpackIfNoSpaceOnRack;

    [SerializeField] public bool DontTriggerCreationEvent;

    [SerializeField] public bool TriggerOnGenerationMethod;

    [SerializeField] private Module _createdModule;
    public event System.Action<Module> ModuleCreated;

    public override void Start()
    {
        base.Start();
        name = "Module Creation Sequence ";
    }

    protected override IEnumerator Content()
    {
        // With a full target rack and the backpack fallback switched off, nothing is created.
        if (TargetRack)
        {
            if (TargetRack.HasEmptySocket(_createdModule) == false && PutIntoBackpackIfNoSpaceOnRack == false)
            {
                yield break;
            }
        }

        _createdModule = BasicManager<ModuleFactory>.instance.InstantiateModule(ModuleData);

        ModuleCreated?.Invoke(_createdModule);

        // With no target rack, or a rack without an empty socket, the module goes to the player
        // squad instead.
        if (TargetRack && TargetRack.HasEmptySocket(_createdModule))
        {
            _createdModule.SocketPlacement.SetToRack(TargetRack, zaltavelalPosition: ModuleSocketPlacement.PreferedPositionZaltavelal.center, playSound: true);
        }
        else
        {
            BasicManager<RunManager>.instance.currentRun.playerSquad.Receive(_createdModule);
        }


        ModularScreen.instance.focusConfig.Focus(_createdModule, false);

        if (TriggerOnGenerationMethod)
        {
            _createdModule.OnGeneration();
        }

        if (DontTriggerCreationEvent == false)
        {
            BasicManager<HookManager>.instance.onModuleCreation.Invoke(this);
        }

        // A timeline module gets a turn created at the timeline's current time with its initial
        // phasing. The current turn's order is saved afterward.
        if (_createdModule is ModuleWithTimeline)
        {
            ModuleWithTimeline withTimeline = _createdModule as ModuleWithTimeline;
            BattleTurn turn = withTimeline.TurnSystem.CreateTurn(BasicManager<BattleManager>.instance.CurrentBattleSequence, BasicManager<BattleManager>.instance.timeline.CurrentTime, withTimeline.TurnSystem.InitialPhasing);
            withTimeline.TurnSystem.UpcomingTurn = turn;
            BasicManager<BattleManager>.instance.CurrentBattle.TurnSystem.CurrentTurn.turnOrderConfig.SaveTurnOrderBefore();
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
