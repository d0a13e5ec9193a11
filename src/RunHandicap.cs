/*
 * Per-run handicap counters that move after each battle result and are copied to and from a
 * DataObjectRunHandicap for saving. StormHandicap is stored in the data object's StormModifier
 * field.
 */
using System;

[Serializable]
public class RunHandicap : ISerializable
{
    public int BattleRatingHandicap;

    public int StormHandicap;

    public int ReviveCostHandicap;
    
    #region Handicap
    /// <summary>
    /// Special lowers the battle rating handicap by 3 and the storm handicap by 1; gold lowers the
    /// rating by 1; silver raises it by 1; every other grade raises it by 3. Values have no bounds.
    /// </summary>
    public void AdjustHandicap(LootGrade battleResult)
    {
        switch (battleResult)
        {
            case LootGrade.special:
                BattleRatingHandicap -= 3;
                StormHandicap -= 1;
                break;
            
            case LootGrade.gold:
                BattleRatingHandicap -= 1;
                break;
            
            case LootGrade.silver:
                BattleRatingHandicap += 1;
                break;
            
            // Covers every LootGrade not named above, including any value added to the enum later.
            default:
                BattleRatingHandicap += 3;
                break;
        }
    }
    #endregion

    #region DataObject Casting
    public void EstablishFromDataObject(DataObject dataObject)
    {
        // Expects a DataObjectRunHandicap. Any other type casts to null, and the next line then
        // throws.
        DataObjectRunHandicap runHandicapData = dataObject as DataObjectRunHandicap;
        BattleRatingHandicap = runHandicapData.BattleRatingHandicap;
        StormHandicap = runHandicapData.StormModifier;
        ReviveCostHandicap = runHandicapData.ReviveCostHandicap;
    }
    public DataObject ToDataObject(DataObject dataObject)
    {
        DataObjectRunHandicap runHandicapData = dataObject as DataObjectRunHandicap;
        // A missing or wrong-type data object gets a fresh DataObjectRunHandicap in return,
        // without the current handicap values copied into it.
        if (runHandicapData == null)
        {
            return new DataObjectRunHandicap();
        }

        runHandicapData.BattleRatingHandicap = BattleRatingHandicap;
        runHandicapData.StormModifier = StormHandicap;
        runHandicapData.ReviveCostHandicap = ReviveCostHandicap;
        return runHandicapData;
    }
    #endregion
}
