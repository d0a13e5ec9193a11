/*
 * Destroys a module in stages: it strips all wires, marks the module destroyed and fires the
 * before-destruction hook, then waits and resolves queued subsequences. Only after that is the
 * game object destroyed, the destruction hook and the state-change event raised, and the module's
 * turns removed from the current turn order.
 */
using System.Collections;
using UnityEngine;

public class ActionElementSequenceModuleDestruction : ActionElementSequence
{
    [SerializeField] public Module Module;


    protected override IEnumerator Content()
    {
        name = Module.Configuration.name + " Destruction Sequence";

        Module.ModuleWiring.RemoveAllWires(playSounds: true);

        Module.ModuleDurability.IsDestroyed = true;

        BasicManager<HookManager>.instance.beforeModuleDestruction.Invoke(this, Module);
        if (Timing().beforeResolution > 0)
        {
            yield return StartCoroutine(BasicManager<TimingManager>.instance.WaitForSeconds(Timing().beforeResolution));
        }

        if (subSequences.Count > 0)
        {
            yield return StartCoroutine(ResolveSubsequences());
        }

        Object.Destroy(Module.gameObject);
        Module withEvent = Module;
        if (withEvent != null)
        {
            BasicManager<HookManager>.instance.onModuleDestruction.Invoke(this, withEvent);
            ModularScreen.instance.ModularStateChanged.Invoke();
        }
        // Turn removal happens only when the module is a combatant and the battle manager reports
        // a current turn.
        ICombatant combatant = this.Module as ICombatant;
        if (combatant != null && BasicManager<BattleManager>.instance.CurrentTurn())
        {
            BasicManager<BattleManager>.instance.CurrentTurn().turnOrderConfig.RemoveTurnsOfCombatant(combatant);
        }

        if (subSequences.Count > 0)
        {
            yield return StartCoroutine(ResolveSubsequences());
        }
    }
}
