/*
 * Text display of a unit's maximum power, looked up through the superordinate visual's represented
 * object. The text is rewritten whenever PowerValueChanged fires, and OnDestroy removes that
 * listener if the config still exists.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class PowerDisplayMax : BasicDisplay, ISubordinateUI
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

    /// <summary>
    /// Refreshed by PowerValueChanged, the same event the current-power display uses, so a new
    /// maximum appears once that event fires.
    /// </summary>
    public override void RefreshDisplayText()
    {
        display.text = PowerConfig.MaxPower.ToString();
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
