/*
 * Replaces a referenced module with a randomly rolled one in the same socket. It rolls a drop from
 * the module's treasure class and the module's own configuration, then removes the old module in
 * stages much like destruction. It then instantiates the rolled data, gives the new module to the
 * player and sets it into the old socket, following the element's flags for generation and the
 * creation hook.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class ActionElementSequenceModuleTransmogrification : ActionElementSequence
{
    [SerializeField] private Module _moduleToBeTransmogrified;

    [SerializeField] private ModuleDropOperation _dropOperation;

    public ActionElementModuleTransmogrification ActionElementModuleTransmogrification()
    {
        return this.ActionElement as ActionElementModuleTransmogrification;
    }

    public override void Start()
    {
        base.Start();
        name = "Module Creation Sequence ";
    }

    protected override IEnumerator Content()
    {
        _moduleToBeTransmogrified = (ActionElementModuleTransmogrification().moduleReference as IObjectReference).GetReference(this) as Module;
        // The socket is captured now because the old module is destroyed before the new one is
        // placed.
        SocketModule socket = _moduleToBeTransmogrified.SocketPlacement.Socket;
        // A module without a treasure class falls back to the first class the treasure manager
        // lists, so the roll has a class to draw from.
        if (_moduleToBeTransmogrified.ModuleTrading.TreasureClass == null)
        {
            _moduleToBeTransmogrified.ModuleTrading.TreasureClass = BasicManager<TreasureManager>.instance.TreasureClasses.First();
        }
        // global module drop chances
        if (UnityEngine.Random.value > 0.88f)
        {
            // Random.value lies between 0 and 1, so roughly 12 percent of rolls reach this branch,
            // which forces rare rarity with an empty slot list.
            _dropOperation = new ModuleDropOperation(_moduleToBeTransmogrified.ModuleTrading.TreasureClass, ModuleRarity.rare, new System.Collections.Generic.List<ModuleDropSlot>(), new System.Collections.Generic.List<ModuleConfiguration> { _moduleToBeTransmogrified.Configuration });
        }
        else
        {
            // The remaining rolls pick their rarity and slot list at random through the drop
            // operation's own helpers.
            _dropOperation = new ModuleDropOperation(_moduleToBeTransmogrified.ModuleTrading.TreasureClass, ModuleDropOperation.RandomModuleRarity(1f, 0.56f), ModuleDropOperation.ListWithRandomModuleDropSlot(0.33f,
                    0.33f,
                    0.33f), new System.Collections.Generic.List<ModuleConfiguration> { _moduleToBeTransmogrified.Configuration });

        }
        // The drop is performed before teardown, so its selected data is ready once the old module
        // is gone.
        _dropOperation.Perform();
        _moduleToBeTransmogrified.ModuleWiring.RemoveAllWires(playSounds: true);
        BasicManager<HookManager>.instance.beforeModuleDestruction.Invoke(this, _moduleToBeTransmogrified);
        if (subSequences.Count > 0)
        {
            yield return StartCoroutine(ResolveSubsequences());
        }
        // The old module is marked destroyed only after the subsequences queued so far have
        // resolved, and then the delay runs.
        _moduleToBeTransmogrified.ModuleDurability.IsDestroyed = true;
        if (Timing().beforeResolution > 0)
        {
            yield return StartCoroutine(BasicManager<TimingManager>.instance.WaitForSeconds(Timing().beforeResolution));
        }

        // The destruction hooks fire here, before any replacement exists.
        Object.Destroy(_moduleToBeTransmogrified.gameObject);
        BasicManager<HookManager>.instance.onModuleDestruction.Invoke(this, _moduleToBeTransmogrified);
        ModularScreen.instance.ModularStateChanged.Invoke();

        if (subSequences.Count > 0)
        {
            yield return StartCoroutine(ResolveSubsequences());
        }

        // Without selected data, or if instantiation fails, an error is logged and the step ends
        // with the old module gone and nothing in its socket.
        if (_dropOperation.SelectedModuleData == null)
        {
            Debug.LogError("No module data was selected for transmogrification");
            yield break;
        }
        Module instantiatedModule = BasicManager<ModuleFactory>.instance.InstantiateModule(_dropOperation.SelectedModuleData, false, false);
        if (instantiatedModule == null)
        {
            Debug.LogError("Transmogrified module " + _dropOperation.SelectedModuleData.fileName + " could not be instantiated");
            yield break;
        }

        instantiatedModule.ModuleTrading.BelongsToPlayer = true;

        // Placement reuses the captured socket instead of searching for a free one.
        instantiatedModule.SocketPlacement.SetToSocket(socket, true, true);

        this.ActionElementModuleTransmogrification().lastCreatedModule = instantiatedModule; if (this.ActionElementModuleTransmogrification().triggerOnGenerationMethod)
        {
            instantiatedModule.OnGeneration();
        }

        if (this.ActionElementModuleTransmogrification().dontTriggerCreationEvent == false)
        {
            BasicManager<HookManager>.instance.onModuleCreation.Invoke(this);
        }

        if (instantiatedModule is ModuleWithTimeline)
        {
            ModuleWithTimeline withTimeline = instantiatedModule as ModuleWithTimeline;
            BattleTurn turn = withTimeline.TurnSystem.CreateTurn(BasicManager<BattleManager>.instance.CurrentBattleSequence, BasicManager<BattleManager>.instance.timeline.CurrentTime, withTimeline.TurnSystem.InitialPhasing);
            withTimeline.TurnSystem.UpcomingTurn = turn;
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
