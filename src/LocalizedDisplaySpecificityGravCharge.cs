/// <summary>
/// Shows the represented object's current graviton charge as a signed string, formatted by
/// SignedString. The represented object must implement IHasChargeConfig. Start subscribes
/// RefreshDisplayText to ChargeConfig.ChargeValueChanged so each change redraws the value, and
/// OnDestroy unsubscribes the same handler.
/// </summary>
public class LocalizedDisplaySpecificityGravCharge : LocalizedDisplaySpecificity
{
    public BasicVisual superordinateRepresentation;

    public IRepresentation SuperordinateRepresentation()
    {
        return superordinateRepresentation as IRepresentation;
    }

    public IRepresentable RepresentedObject => SuperordinateRepresentation().RepresentedObject;
    public GravitonChargeConfig ChargeConfig => (RepresentedObject as IHasChargeConfig).ChargeConfig;

    public override void Start()
    {
        base.Start();
        ChargeConfig.ChargeValueChanged += _localizedDisplay.RefreshDisplayText;
    }

    public override string GrabLocalizedString()
    {
        return ChargeConfig.CurrentChargeValue.SignedString();
    }
    
    public override void OnDestroy()
    {
        base.OnDestroy();
        ChargeConfig.ChargeValueChanged -= _localizedDisplay.RefreshDisplayText;
    }
}
