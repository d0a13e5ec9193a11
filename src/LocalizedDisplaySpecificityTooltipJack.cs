/*
 * Chooses a jack's tooltip string by testing error and wiring states in a fixed priority order.
 * The jack, its module and that module's rack are resolved on each access from the superordinate
 * visual's represented object. Start hooks RefreshDisplayText to sequence, selection, wiring and
 * jack color changes so the string is recomputed. OnDestroy removes the same listeners and
 * tolerates a manager or object that is already gone.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class LocalizedDisplaySpecificityTooltipJack : LocalizedDisplaySpecificity, ISubordinateUI
{
    [SerializeField, FormerlySerializedAs("superordinateRepresentation")]
    private BasicVisual _superordinateRepresentation;
    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;
    public Jack Jack => RepresentedObject as Jack;
    public Module Module => Jack.Module;
    /// <summary>
    /// Null when the module is not placed in a rack; the rack checks below test for this before
    /// using it.
    /// </summary>
    public ModuleRack ModuleRack => Module.SocketPlacement.Rack;

    public override void Start()
    {
        base.Start();
        BasicManager<SequenceQueue>.instance.SequenceChanged.AddListener(_localizedDisplay.RefreshDisplayText);
        SuperordinateRepresentation.RepresentationConfig.SelectionChanged.AddListener(_localizedDisplay.RefreshDisplayText);
        Module.ModuleWiring.wiringChanged.AddListener(_localizedDisplay.RefreshDisplayText);
        Jack.colorConfig.colorChanged.AddListener(_localizedDisplay.RefreshDisplayText);
    }

    public override string SpecificLocalizedStringID
    {
        get
        {
            // The first true branch wins. For example, a mismatched jack on a live rack still
            // shows "error-jackcolormismatch", and rack errors outrank the jack's own lock and
            // plugging states.
            if (Jack.ColorMismatch())
            {
                return "error-jackcolormismatch";
            }
            else if (ModuleRack && ModuleRack.IsLive)
            {
                return "error-wiringliverack";
            }
            else if (ModuleRack && !ModuleRack.wiringConfig.AllowsWiring)
            {
                return "error-rackwiringimpossible";
            }
            else if (Jack.lockConfig.CannotBeWired())
            {
                return "jack-status-cannotbewired";
            }
            else if (Jack.pluggingConfig.OtherJack())
            {
                return "jack-status-wiredto";
            }
            else if (Jack.pluggingConfig.IsNotWiredThrough())
            {
                return "jack-status-wiring";
            }
            // Reached only when no error applies, the jack is not locked, and neither plugging
            // check holds.
            return "jack-status-canbewired";
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // The SequenceQueue manager can be torn down before this component, so removal is guarded
        // by IsInstanceValid.
        if (BasicManager<SequenceQueue>.IsInstanceValid)
        {
            BasicManager<SequenceQueue>.instance.SequenceChanged.RemoveListener(_localizedDisplay.RefreshDisplayText);
        }
        // The null-conditional operators skip removal when the visual, module or jack no longer
        // resolves.
        SuperordinateRepresentation?.RepresentationConfig.SelectionChanged.RemoveListener(_localizedDisplay.RefreshDisplayText);
        Module?.ModuleWiring.wiringChanged.RemoveListener(_localizedDisplay.RefreshDisplayText);
        Jack?.colorConfig.colorChanged.RemoveListener(_localizedDisplay.RefreshDisplayText);
    }

}
