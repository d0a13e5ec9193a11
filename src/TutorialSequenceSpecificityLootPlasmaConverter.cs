/*
 * Shows the plasma display, makes both player characters targetable and hard-locks the first input
 * jack of the first looted module, a lock the Plasma step later clears.
 */
using UnityEngine;

public class TutorialSequenceSpecificityLootPlasmaConverter : TutorialSequenceSpecificity
{
    [SerializeField] private ModuleConfiguration _moduleConfigurationPlasmaConverter;

    Module _plasmaConverter;

    public override void OnStartTutorialSequence()
    {
        base.OnStartTutorialSequence();

        BasicManager<EconomyManager>.instance.HidePlasmaDisplay = false;

        BasicManager<TutorialManager>.instance.PlayerCharacterJackson.InflictionConfig.CannotBeTargeted = false;
        BasicManager<TutorialManager>.instance.PlayerCharacterJohnson.InflictionConfig.CannotBeTargeted = false;

        // Stays null unless the current sequence in the queue is a loot selection sequence.
        LootSelection lootSelection = null;
        if (BasicManager<SequenceQueue>.instance.CurrentSequence is LootSelectionSequence lootSelectionSequence)
        {
            lootSelection = lootSelectionSequence.LootSelection;
        }

        // Takes the first module offered in that loot selection.
        _plasmaConverter = lootSelection.LootModules[0];
        _plasmaConverter.inputJackConfig.inputs[0].lockConfig.IsHardLocked = true;
    }
}
