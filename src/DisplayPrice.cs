/*
 * Obsolete label showing the represented Module's current trading price, visible only while the
 * current level sequence is a StoreSequence or a LevelSequenceCampVisit. It re-renders when the
 * level sequence changes and when the module's price changes; both subscriptions are made in Start
 * and removed in OnDestroy.
 */
using UnityEngine;

// Displays the trading price of the represented module
[System.Obsolete]
public class DisplayPrice : BasicDisplay, ISubordinateUI
{
    [UnityEngine.Serialization.FormerlySerializedAs("superordinateRepresentation")] [SerializeField] private BasicVisual _superordinateRepresentation;
    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;

    Module Module => RepresentedObject as Module;

    public ModuleTrading TradingConfig => Module.ModuleTrading;

    public override bool IsVisible()
    {
        // The first operand rules out a missing sequence; the `is A or B` pattern then accepts
        // either of the two sequence types.
        return BasicManager<SequenceQueue>.instance.CurrentLevelSequence && BasicManager<SequenceQueue>.instance.CurrentLevelSequence is StoreSequence or LevelSequenceCampVisit;
    }

    public override void Start()
    {
        base.Start();
        BasicManager<SequenceQueue>.instance.LevelSequenceChanged.AddListener(OnLevelSequenceChanged);
        TradingConfig.priceChanged += RefreshDisplayText;
    }

    /// <summary>
    /// Both sequence arguments are ignored; any change simply re-renders the price.
    /// </summary>
    void OnLevelSequenceChanged(LevelSequence oldSequence, LevelSequence newSequence)
    {
        RefreshDisplayText();
    }

    public override void RefreshDisplayText()
    {
        // A negotiable price renders as bold white rich text followed by " Plasma", e.g.
        // CurrentPrice 120 shows a bold 120 then Plasma. A missing config or NotNegotiable shows
        // "Not negotiable".
        if (TradingConfig && !TradingConfig.NotNegotiable)
        {
            display.text = "<color=#ffffff><size=14><b>" + TradingConfig.CurrentPrice.ToString() + "</b></size></color> Plasma";
        }
        else
        {
            display.text = "Not negotiable";
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        BasicManager<SequenceQueue>.instance.LevelSequenceChanged.RemoveListener(OnLevelSequenceChanged);
        TradingConfig.priceChanged -= RefreshDisplayText;
    }
}
