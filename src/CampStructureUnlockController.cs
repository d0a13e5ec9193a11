/*
 * Tracks one camp structure's unlock status and the plasma put down toward it, and round-trips
 * both through a data object keyed by the configuration's name. Both properties raise their change
 * event on every set. Setting the downpayment also saves progression, so Reset and loading each
 * trigger a save.
 */
using System.Linq;
using UnityEngine;

public class CampStructureUnlockController : MonoBehaviour
{
    [SerializeField]
    [UnityEngine.Serialization.FormerlySerializedAsAttribute("unlockStatus")]
    protected UnlockStatus _unlockStatus;
    public UnlockStatus UnlockStatus { get { return _unlockStatus; } 
        set 
        {
            _unlockStatus = value;
            UnlockStatusChanged?.Invoke();
        } }
    public event System.Action UnlockStatusChanged;

    public CampStructureConfiguration Configuration;

    [System.Xml.Serialization.XmlElementAttribute("CurrentDownpayment")]
    [SerializeField]
    protected int _currentDownpayment;
    public int CurrentDownpayment
    { get { return _currentDownpayment; }
        set
        {
            _currentDownpayment = value;
            DownpaymentStatusChanged?.Invoke();
            BasicManager<ProgressionManager>.instance.Save();
        }
    }
    public event System.Action DownpaymentStatusChanged;

    public bool UnlockIllegalInRunMode;

    /// <summary>
    /// A downpayment is allowed only when all of these hold: the structure is legal in scope and
    /// not barred in run mode, this camp visit has not already taken a downpayment for it, no
    /// prerequisite is unfulfilled, it is still locked, and the player holds some plasma.
    /// </summary>
    public bool AllowsDownpayment(LevelSequenceCampVisit campVisit)
    {
        return Configuration.IsLegalInScope && !UnlockIllegalInRunMode
            && !campVisit.DidAlreadyPutDownpayment(Configuration)
            && Configuration.UnfulfilledPrerequisites().Count() == 0
            && UnlockStatus == UnlockStatus.locked
            && BasicManager<EconomyManager>.instance.Plasma > 0;
    }

    public void Reset()
    {
        UnlockStatus = UnlockStatus.locked;
        CurrentDownpayment = 0;
    }

    public void EstablishFromDataObject(DataObject dataObject)
    {
        // The cast is direct, so another data object type throws InvalidCastException.
        var data = (DataObjectCampStructureUnlockController)dataObject;

        UnlockStatus = data.UnlockStatus;
        CurrentDownpayment = data.CurrentDownpayment;
    }

    public DataObject ToDataObject(DataObject dataObject)
    {
        ((DataObjectCampStructureUnlockController)dataObject).ConfigurationName = Configuration.name;
        ((DataObjectCampStructureUnlockController)dataObject).UnlockStatus = UnlockStatus;
        ((DataObjectCampStructureUnlockController)dataObject).CurrentDownpayment = CurrentDownpayment;
        return (DataObjectCampStructureUnlockController)dataObject;
    }
}
