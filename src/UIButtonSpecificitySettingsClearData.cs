/// <summary>
/// When clicked, and after the base click handling, wipes the save game, the progression and its
/// save files, and the salvaged module.
/// </summary>
public class UIButtonSpecificitySettingsClearData : UIButtonSpecificity
{
    public override void Click()
    {
        base.Click();

        BasicManager<SavegameManager>.instance.RemoveSaveGame();
        BasicManager<ProgressionManager>.instance.ClearProgression();
        BasicManager<ProgressionManager>.instance.ClearSaveFiles();
        
        BasicManager<ModuleSalvageManager>.instance.RemoveSalvagedModule();
    }
}
