/*
 * Provides debug cheats bound to input buttons: toggling cheat mode, healing or wounding
 * combatants, and spawning modules for the player. Setting CheatMode enables or disables the input
 * manager's debug action map and raises ToggledCheatMode. OnEnable subscribes one handler per
 * button, plus one for each entry in the cheat module list, and OnDisable removes them. Module
 * cheats either deserialize the XML text field or run a random module drop for a treasure class
 * chosen by the button's position in the list, and then mark the module as owned by the player.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;

public class CheatManager : BasicManager<CheatManager>
{
    private bool _cheatMode;

    /// <summary>
    /// AnalyticsManager checks this flag and sends no events while it is true.
    /// </summary>
    public bool CheatMode
    {
        get => _cheatMode;
        set
        {
            _cheatMode = value;
            if (_cheatMode)
            {
                BasicManager<InputManager>.instance.DebugModeActionMap.Enable();
            }
            else
            {
                BasicManager<InputManager>.instance.DebugModeActionMap.Disable();
            }

            ToggledCheatMode?.Invoke();
        }
    }

    public event System.Action ToggledCheatMode;

    [Header("Input")]
    [SerializeField]
    private InputActionButton _toggleDebugModeInputAction;
    [SerializeField]
    private InputActionButton _healBothCharactersInputAction;
    [SerializeField]
    private InputActionButton _damageBothCharactersInputAction;
    [SerializeField]
    private List<InputActionButton> _cheatModuleInputActions = new List<InputActionButton>();
    [SerializeField]
    private InputActionButton _cheatTestingModuleInputAction;
    [TextArea(15, 20)]
    public string debugModuleXmlString;


    protected override void OnEnable()
    {
        base.OnEnable();

        _toggleDebugModeInputAction.Performed += OnToggleCheatMode;
        _healBothCharactersInputAction.Performed += OnHealBothPlayerCharacters;
        _damageBothCharactersInputAction.Performed += OnDamageBothPlayerCharacters;
        _cheatTestingModuleInputAction.Performed += OnCheatTestModule;
        foreach (var cheatModuleInputAction in _cheatModuleInputActions)
        {
            cheatModuleInputAction.Performed += OnCheatModuleInputAction;
        }
    }

    protected override void OnDisable()
    {
        _healBothCharactersInputAction.Performed -= OnHealBothPlayerCharacters;
        _damageBothCharactersInputAction.Performed -= OnDamageBothPlayerCharacters;
        _toggleDebugModeInputAction.Performed -= OnToggleCheatMode;
        foreach (var cheatModuleInputAction in _cheatModuleInputActions)
        {
            cheatModuleInputAction.Performed -= OnCheatModuleInputAction;
        }
        _cheatTestingModuleInputAction.Performed -= OnCheatTestModule;

        base.OnDisable();
    }

    private void OnCheatTestModule(InputActionButton inputAction)
    {
        var module = BasicManager<ModuleFactory>.instance.InstantiateModule(
            DataObject.DeserializeFromText(debugModuleXmlString, typeof(DataObjectModule)) as DataObjectModule, true, true);
        module.ModuleTrading.BelongsToPlayer = true;
    }

    private void OnToggleCheatMode(InputActionButton inputAction)
    {
        // The key press is ignored unless the scope manager reports that cheat mode is available.
        if (BasicManager<ScopeManager>.instance.IsCheatModeAvailable)
        {
            CheatMode = !CheatMode;
        }
    }

    private void OnHealBothPlayerCharacters(InputActionButton inputAction)
    {
        if (BasicManager<RunManager>.instance.currentRun)
        {
            // Each combatant in the player's squad is treated as IHasHPConfig and healed by a
            // charge of 1 tied to the current sequence.
            foreach (ICombatant combatant in BasicManager<RunManager>.instance.currentRun.playerSquad.Combatants())
            {
                (combatant as IHasHPConfig).HPConfig.Heal(Charge.Instantiate(BasicManager<SequenceQueue>.instance.CurrentSequence, 1), null);
            }
        }
    }

    private void OnDamageBothPlayerCharacters(InputActionButton inputAction)
    {
        if (BasicManager<RunManager>.instance.currentRun && BasicManager<BattleManager>.instance.CurrentBattle)
        {
            // This needs both a run and a current battle. Every combatant returned by
            // Combatants(false) that has an HP config takes a wound charge of 1.
            foreach (IHasHPConfig combatant in BasicManager<BattleManager>.instance.CurrentBattle.Combatants(false)
                         .Where(x => x is IHasHPConfig).Cast<IHasHPConfig>())
            {
                combatant.HPConfig.Wound(Charge.Instantiate(BasicManager<SequenceQueue>.instance.CurrentSequence, 1), null);
            }
        }
    }

    private void OnCheatModuleInputAction(InputActionButton inputAction)
    {
        // The button's position in the list picks the treasure class: index 0 asks for
        // GetTreasureClass(1) and index 2 for GetTreasureClass(3), so the list order decides which
        // class each button drops from.
        int index = _cheatModuleInputActions.IndexOf(inputAction);
        if (index >= 0)
        {
            TreasureClass treasureClass = BasicManager<TreasureManager>.instance.GetTreasureClass(index + 1);
            CheatRandomModule(treasureClass);
        }
    }
    private void CheatRandomModule(TreasureClass treasureClass)
    {
        // The rarity and the drop slot list are randomized with fixed chance values. The drop
        // operation then selects module data from the treasure class within those constraints.
        ModuleRarity moduleRarity = ModuleDropOperation.RandomModuleRarity(0.88f, 0.56f);

        List<ModuleDropSlot> list = ModuleDropOperation.ListWithRandomModuleDropSlot(0.33f, 0.33f, 0.33f);


        ModuleDropOperation moduleDropOperation = new ModuleDropOperation(treasureClass, moduleRarity, list, null, false);
        moduleDropOperation.Perform();
        Module module = BasicManager<ModuleFactory>.instance.InstantiateModule(moduleDropOperation.SelectedModuleData, true, true);
        // As with the XML cheat, the module is marked as player-owned after it is instantiated.
        module.ModuleTrading.BelongsToPlayer = true;
    }
}
