/*
 * Shows the represented Module's rarity as localized text. It redraws whenever ModuleTrading
 * raises rarityChanged, which is subscribed in Start and removed in OnDestroy. OnDestroy checks
 * ModuleTrading before unsubscribing, while Start requires it to exist.
 */
using UnityEngine.Serialization;

public class LocalizedDisplaySpecificityModuleRarity : LocalizedDisplaySpecificity, ISubordinateUI
{
    [FormerlySerializedAs("superordinateRepresentation")] 
    [UnityEngine.SerializeField] private BasicVisual _superordinateRepresentation;
    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;

    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;
    
    private Module Module => RepresentedObject as Module;

    protected ModuleTrading ModuleTrading => Module.ModuleTrading;

    public override void Start()
    {
        base.Start();
        ModuleTrading.rarityChanged += _localizedDisplay.RefreshDisplayText;
    }

    /// <summary>
    /// Unique rarity uses a single key. Any other rarity joins two localized keys, module-level-
    /// and module-rarity- each followed by the lowercased enum name, with " - " between them.
    /// </summary>
    public override string GrabLocalizedString()
    {
        if (ModuleTrading.Rarity == ModuleRarity.unique)
        {
            return "module-rarity-unique".Localize();
        }
        else
        {
            return ("module-level-" + ModuleTrading.TreasureClassLevel.ToString().ToLower()).Localize() + " - " +
                   ("module-rarity-" + ModuleTrading.Rarity.ToString().ToLower()).Localize();
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (ModuleTrading)
        {
            ModuleTrading.rarityChanged -= _localizedDisplay.RefreshDisplayText;
        }
    }
}
