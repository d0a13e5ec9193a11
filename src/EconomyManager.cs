/*
 * Tracks the player's plasma currency, plays FMOD sounds when plasma is gained or spent, and saves
 * or restores the amount through DataObjectEconomy. The Plasma setter raises PlasmaAmountChanged
 * only when the value differs. SpendPlasma and ReceivePlasma also raise PlasmaSpent or
 * PlasmaReceived, even when the amount ends up unchanged.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

public class EconomyManager : BasicManager<EconomyManager>, IHasFMODSound, ISerializable
{
    [SerializeField]
    private FMODSoundConfig soundConfig;

    public FMODSoundConfig SoundConfig => soundConfig;

    [SerializeField]
    [FormerlySerializedAs("plasma")]
    protected int _plasma = 0;

    [SerializeField]
    [FormerlySerializedAs("hidePlasmaDisplay")]
    protected bool _hidePlasmaDisplay = false;

    public int Plasma
    {
        get => _plasma;
        set
        {
            if (value != _plasma)
            {
                _plasma = value;
                PlasmaAmountChanged?.Invoke();
            }
        }
    }

    public bool HidePlasmaDisplay
    {
        get => _hidePlasmaDisplay;
        set
        {
            _hidePlasmaDisplay = value;
            PlasmaDisplayVisibilityChanged?.Invoke();
        }
    }

    public event System.Action PlasmaDisplayVisibilityChanged;
    public event System.Action PlasmaAmountChanged;
    public event System.Action PlasmaReceived;
    public event System.Action PlasmaSpent;

    public bool HasSufficientPlasma(int cost)
    {
        return Plasma >= cost;
    }

    public static int ModuleObjectivePrice(int treasureClass, ModuleRarity rarity)
    {
        // The price is the treasure class plus the rarity's integer value minus one, with a floor
        // of 1. Class 2 with rarity value 1 costs 2, and class 0 with rarity value 0 computes -1
        // and costs 1.
        return Mathf.Max( 1, treasureClass + (int) rarity - 1);
    }

    public void SpendPlasma(int sum, BasicSequence sequence = null)
    {
        // The sound's amount parameter gets the requested sum, even when the balance is smaller.
        SoundConfig?.GetFMODEvent("spendplasma").SetParameter("amount", sum);
        SoundConfig?.GetFMODEvent("spendplasma").Play();
        
        // Spending stops at zero: spending 5 from 3 leaves 0, not -2. Call HasSufficientPlasma
        // first when a purchase must be refused.
        Plasma = Mathf.Max(0, Plasma - sum);
        PlasmaSpent?.Invoke();
    }

    public void ReceivePlasma(int sum, BasicSequence sequence = null)
    {
        SoundConfig?.GetFMODEvent("gainplasma").SetParameter("amount", sum);
        SoundConfig?.GetFMODEvent("gainplasma").Play();
        
        Plasma += sum;
        PlasmaReceived?.Invoke();
    }

    public void EstablishFromDataObject(DataObject dataObject)
    {
        DataObjectEconomy _dataObject = dataObject as DataObjectEconomy;
        // Assigning through the property fires PlasmaAmountChanged when the loaded amount differs
        // from the current one.
        Plasma = _dataObject.Plasma;
    }

    public DataObject ToDataObject(DataObject dataObject)
    {
        (dataObject as DataObjectEconomy).Plasma = Plasma;
        return dataObject as DataObjectEconomy;
    }
}
