/*
 * Text display of a unit's current power, looked up through the superordinate visual's represented
 * object. Start subscribes the text refresh to PowerValueChanged, and OnDestroy removes it if the
 * config still exists.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class PowerDisplay : BasicDisplay, ISubordinateUI
{
    #region Properties

    public IRepresentation SuperordinateRepresentation
    {
        get { return _superordinateRepresentation as IRepresentation; }
    }

    public IRepresentable RepresentedObject
    {
        get { return SuperordinateRepresentation.RepresentedObject; }
    }

    /// <summary>
    /// Resolved on every access, so it follows whatever object the superordinate visual currently
    /// represents; that object must implement IHasPowerConfig.
    /// </summary>
    public PowerConfig PowerConfig
    {
        get { return (RepresentedObject as IHasPowerConfig).PowerConfig; }
    }

    #endregion

    #region Fields

    [SerializeField]
    [FormerlySerializedAs("superordinateRepresentation")]
    private BasicVisual _superordinateRepresentation; 

    #endregion

    public override void Start()
    {
        base.Start();
        PowerConfig.PowerValueChanged.AddListener(RefreshDisplayText);
    }

    public override void RefreshDisplayText()
    {
        display.text = PowerConfig.CurrentPower.ToString();
    }

    #region Tear Down

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (PowerConfig)
        {
            PowerConfig.PowerValueChanged.RemoveListener(RefreshDisplayText);
        }
    }

    #endregion
}
