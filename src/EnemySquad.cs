/*
 * Enemy squad component. It rebuilds its enemies from a saved DataObjectEnemySquad through the
 * enemy factory and writes them back, along with power points and physical positions.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EnemySquad : Squad, ISerializable
{
    #region Enemy and Power

    public float totalPowerPoints; // is supposed to be fixed
    public float remainingPowerPoints; // is supposed to be changed upon battle
    public EnemySquadPhysicalPositionConfig positionConfig;

    #endregion

    public List<Enemy> Enemies()
    {
        // Cast throws if any character in the squad is not an Enemy.
        return Characters().Cast<Enemy>().ToList();
    }

    public override void Start()
    {
        base.Start();
        name = "Enemy Squad";
    }

    public void Delete()
    {
        // Only deactivates the GameObject; the squad and its enemies are not destroyed.
        gameObject.SetActive(false);
    }

    #region Serialization

    public void EstablishFromDataObject(DataObject dataObject)
    {
        DataObjectEnemySquad dataObjectEnemySquad = dataObject as DataObjectEnemySquad;

        Code = dataObjectEnemySquad.code;

        // Both totals are copied as saved, so a reloaded squad keeps the remaining points it had.
        totalPowerPoints = dataObjectEnemySquad.totalPowerPoints;
        remainingPowerPoints = dataObjectEnemySquad.remainingPowerPoints;

        foreach (DataObjectEnemy data in dataObjectEnemySquad.enemies)
        {
            Enemy enemy = BasicManager<EnemyFactory>.instance.InstantiateEnemy(data);
            AddCharacter(enemy);
        }

        // Position data that is missing or not valid leaves the position config as it was.
        if (dataObjectEnemySquad.physicalPositionData != null && dataObjectEnemySquad.physicalPositionData.IsValid())
        {
            positionConfig.positionData = dataObjectEnemySquad.physicalPositionData;
        }
    }


    public DataObject ToDataObject(DataObject dataObject)
    {
        DataObjectEnemySquad dataObjectEnemySquad = dataObject as DataObjectEnemySquad;

        dataObjectEnemySquad.code = Code;

        dataObjectEnemySquad.totalPowerPoints = totalPowerPoints;
        dataObjectEnemySquad.remainingPowerPoints = remainingPowerPoints;

        // Enemies are appended, so the target object's list should start empty or earlier entries
        // remain in it.
        foreach (Enemy enemy in Enemies())
        {
            dataObjectEnemySquad.enemies.Add(enemy.ToDataObject(new DataObjectEnemy()) as DataObjectEnemy);
        }

        dataObjectEnemySquad.physicalPositionData = positionConfig.positionData;

        return dataObjectEnemySquad;
    }

    #endregion
}
