/*
 * Abstract base for applying one Infliction to its target inside an InflictionGroupSequence, which
 * supplies the Action and ActionSequence. Content stops early for a missing or dead target. When
 * the target is a module, the screen is focused on that module's combatant before the sequence
 * waits and resolves subsequences.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public abstract class InflictionSequence : ActionElementSequence
{
    public Infliction infliction;
    public InflictionSource InflictionSource()
    {
        return ActionElement as InflictionSource;
    }
    public IInflictable Target()
    {
        return infliction.Target;
    }
    public InflictionGroupSequence InflictionGroupSequence() {
        // Action and ActionSequence both depend on the parent sequence being an
        // InflictionGroupSequence.
        return SequenceTree.ParentSequence() as InflictionGroupSequence;
    }
    public override Action Action
    {
        get { return InflictionGroupSequence().Action; }
    }
    public override ActionSequence ActionSequence()
    {
        return InflictionGroupSequence().ActionSequence();
    }

    public override void Start()
    {
        base.Start();
        name = "Infliction onto ";
    }

    protected override IEnumerator Content()
    {
        if (Target() == null)
        {
            LogLine("InflictionSequence does not have target", LogType.unclean);
            yield break;
        }

        // Death is checked only through IHasHPConfig, so targets without HP always proceed past
        // this check.
        if (Target() is IHasHPConfig hasHP && hasHP.HPConfig.IsDead)
        {
            LogLine("Target is dead, does not apply status effect", LogType.unclean);
            yield break;
        }

        // The name is completed only after both early exits have passed.
        name += Target().Code;

        if(Target() is Module module)
        {
            ModularScreen.instance.focusConfig.Focus(module.Combatant);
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
