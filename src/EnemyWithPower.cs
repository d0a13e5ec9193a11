/*
 * Extends Enemy with a serialized PowerConfig. The PowerConfig is saved into, and restored from,
 * the powerConfig field of the same DataObjectEnemy record that the base enemy uses.
 */
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

public class EnemyWithPower : Enemy, IHasPowerConfig
{
    #region PowerConfig

    [FormerlySerializedAs("powerConfig")] [SerializeField]
    private PowerConfig _powerConfig;

    public PowerConfig PowerConfig => _powerConfig;

    #endregion

    #region Serialization

    public override void EstablishFromDataObject(DataObject dataObject)
    {
        DataObjectEnemy dataObjectEnemy = dataObject as DataObjectEnemy;
        base.EstablishFromDataObject(dataObject);

        // A record without power data leaves the configured PowerConfig unchanged.
        if (dataObjectEnemy.powerConfig != null)
        {
            _powerConfig.EstablishFromDataObject(dataObjectEnemy.powerConfig);
        }
    }

    public override DataObject ToDataObject(DataObject dataObject)
    {
        // The base writes its fields first, then the power config goes into a new
        // DataObjectPowerConfig. The caller must pass a DataObjectEnemy, because the cast below
        // would otherwise give null.
        base.ToDataObject(dataObject);
        (dataObject as DataObjectEnemy).powerConfig = _powerConfig.ToDataObject(new DataObjectPowerConfig()) as DataObjectPowerConfig;
        return dataObject;
    }

    #endregion

}
