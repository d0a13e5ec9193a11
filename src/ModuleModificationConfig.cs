/*
 * Holds a module's base modification value and adds boon bonuses from its status effects to form
 * the total. ModificationChanged is raised on value changes and status changes, both wired in
 * Start and unwired in OnDestroy, when IsModifying is set, and after loading. Saving and loading
 * cover the base value only, and this class never writes the bonuses.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class ModuleModificationConfig : BasicConfig, ISerializable
{
    public ValueObject modificationValue;
    public UnityEvent ModificationChanged = new UnityEvent();

    [SerializeField]
    private bool _isModifying = false;

    public Module Module
    {
        get { return Entity as Module; }
    }
    
    public bool IsModifying
    {
        get
        {
            return _isModifying;
        }
        set
        {
            _isModifying = value;
            ModificationChanged.Invoke();
        }
    }

    /// <summary>
    /// Sums the modification of every BoonModuleModification carried by a StatusEffectBoon; 0 when
    /// there are none.
    /// </summary>
    public int ModificationBonus() {
        return Module.StatusEffectBucket.StatusEffects.Where(x => 
            x is StatusEffectBoon sEB && sEB.Boon != null && sEB.Boon is BoonModuleModification
        ).Select(x => (x as StatusEffectBoon).Boon).Cast<BoonModuleModification>().Sum(x => x.modification.GetValue());
    }

    public int TotalModification
    {
        get
        {
            return modificationValue.GetValue() + ModificationBonus();
        }
    }

    /// <summary>
    /// Returns an empty string for a total of 0; otherwise the total goes through SignedString, so
    /// base 2 with a -3 boon gives a total of -1.
    /// </summary>
    public string TotalModificationString()
    { 
        if (TotalModification == 0) {
            return "";
        }
        return (modificationValue.GetValue() + ModificationBonus()).SignedString();
    }

    public override void Start()
    {
        base.Start();
        modificationValue.valueChanged.AddListener(ModificationChanged.Invoke);
        Module.StatusEffectBucket.statusChanged.AddListener(ModificationChanged.Invoke);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        modificationValue.valueChanged.RemoveListener(ModificationChanged.Invoke);
        Module.StatusEffectBucket.statusChanged.RemoveListener(ModificationChanged.Invoke);
    }

    /// <summary>
    /// Expects a DataObjectModificationConfig, and restores only the base value.
    /// </summary>
    public void EstablishFromDataObject(DataObject dataObject) {
        DataObjectModificationConfig modificationConfig = dataObject as DataObjectModificationConfig;
        modificationValue.EstablishFromDataObject(modificationConfig.modificationValue);
        ModificationChanged.Invoke();
    }

    /// <summary>
    /// Writes a fresh DataObjectValue of the base value into the given object and returns that same
    /// object.
    /// </summary>
    public DataObject ToDataObject(DataObject dataObject) {
        (dataObject as DataObjectModificationConfig).modificationValue = modificationValue.ToDataObject(new DataObjectValue()) as DataObjectValue;
        return dataObject as DataObjectModificationConfig;
    }
}
