/*
 * Displays a different string if the happening cannot be exited yet.
 */
public class LocalizedDisplaySpecificityButtonHappening : LocalizedDisplaySpecificity
{
    public Happening happening;
    public string stringIDConditionNotMet;
    /// <summary>
    /// Returns stringIDConditionNotMet while the happening cannot be exited yet, otherwise the
    /// display's own string ID.
    /// </summary>
    public override string SpecificLocalizedStringID {
        get {
            if(!this.happening.CanBeExited()) {
                return this.stringIDConditionNotMet;
            }
            return base.SpecificLocalizedStringID;
        }
    }

    /// <summary>
    /// Refreshes the text on each statusChanged so the label switches as soon as the exit condition
    /// changes; the listener is removed in OnDestroy.
    /// </summary>
    public override void Start() {
        base.Start();
        this.happening.statusChanged.AddListener(this._localizedDisplay.RefreshDisplayText);
    }

    public override void OnDestroy() {
        base.OnDestroy();
        this.happening.statusChanged.RemoveListener(this._localizedDisplay.RefreshDisplayText);
    }
}
