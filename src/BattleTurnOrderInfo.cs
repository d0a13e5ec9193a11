/*
 * Holds a turn order value before and after a change, and a delta field.
 */
using System;

[Serializable]
public struct BattleTurnOrderInfo
{
    public int orderBefore;
    public int orderAfter;
    public int turnOrderDelta;
}
