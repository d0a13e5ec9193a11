/*
 * Adds a serialized station status to a happening; every assignment to Status, even of an
 * unchanged value, raises the happening's statusChanged.
 */
using UnityEngine;

public class HappeningSpecificityStation : HappeningSpecificity
{
    [SerializeField]
    protected HappeningStationStatus _status;

    public HappeningStationStatus Status
    {
        get
        {
            return _status;
        }
        set
        {
            _status = value;
            happening.statusChanged.Invoke();
        }
    }
}
