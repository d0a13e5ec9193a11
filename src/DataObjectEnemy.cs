using System.Xml.Serialization;
using MEE_2D;
using UnityEngine;

/// <summary>
/// Represents an instance of an enemy and all
/// its data objects.
/// </summary>
[System.Serializable]
[XmlRoot("Enemy")]
public class DataObjectEnemy : DataObjectCharacter
{
    /// <summary>
    /// Enemy extends the character data with scaling and power configs.
    /// </summary>
    [XmlElement("EnemyScaling", typeof(DataObjectEnemyScaling))]
    public DataObjectEnemyScaling enemyScaling;
    
    [XmlElement("PowerConfig", typeof(DataObjectPowerConfig))]
    public DataObjectPowerConfig powerConfig;
}
