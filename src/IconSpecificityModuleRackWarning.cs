/*
 * Shows a warning icon while an ability query is pending in battle and some other player-squad
 * rack, one not currently focused, holds a module configured as "module-timebomb". The icon
 * re-evaluates on ability query changes, focus changes and modular state changes.
 */
using System.Collections.Generic;
using System.Linq;
public class IconSpecificityModuleRackWarning : IconSpecificity
{
    /// <summary>
    /// Lazy query: each enumeration rereads the squad and the current focus, so IsVisible sees the
    /// focus of that moment. Yields nothing when there is no RunManager or no current run.
    /// </summary>
    private IEnumerable<ModuleRack> OtherRacks
    {
        get
        {
            if (!BasicManager<RunManager>.IsInstanceValid)
            {
                return Enumerable.Empty<ModuleRack>();
            }
            RunManager run = BasicManager<RunManager>.instance;
            var currentRun = run.currentRun;
            if (!currentRun)
            {
                return Enumerable.Empty<ModuleRack>();
            }
            return from x in currentRun.playerSquad.Characters()
                where x is IHasModuleRack && x != ModularScreen.instance.focusConfig.Focusing
                select (x as IHasModuleRack).ModuleRack;
        }
    }

    public override bool IsVisible
    {
        get
        {
            if (BasicManager<BattleManager>.instance.CurrentBattleSequence != null && BasicManager<SequenceQueue>.instance.CurrentSequence != null)
            {
                QueryAbilitySequence queryAbilitySequence = BasicManager<SequenceQueue>.instance.CurrentSequence as QueryAbilitySequence;
                if (queryAbilitySequence != null && !queryAbilitySequence.HasSelected)
                {
                    // Flattens the modules of the other racks and stops at the first match by
                    // configuration name.
                    return OtherRacks.SelectMany((ModuleRack x) => x.Modules).Any((Module x) => x.Configuration.name == "module-timebomb");
                }
            }
            return false;
        }
    }

    public override void Start()
    {
        base.Start();
        BasicManager<SequenceQueue>.instance.AbilityQueryChanged.AddListener(_icon.RefreshVisibility);
        ModularScreen.instance.focusConfig.FocusChanged += _icon.RefreshVisibility;
        ModularScreen.instance.ModularStateChanged.AddListener(_icon.RefreshVisibility);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (BasicManager<SequenceQueue>.IsInstanceValid)
        {
            BasicManager<SequenceQueue>.instance.AbilityQueryChanged.RemoveListener(_icon.RefreshVisibility);
        }
        // Focus and modular-state listeners are removed only while the screen instance still
        // exists.
        if ((bool)ModularScreen.instance)
        {
            ModularScreen.instance.focusConfig.FocusChanged -= _icon.RefreshVisibility;
            ModularScreen.instance.ModularStateChanged.RemoveListener(_icon.RefreshVisibility);
        }
    }
}
