/*
 * Special, gold and silver rating thresholds, read as XML attributes, plus the player's first
 * turn.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public struct BattleRatingConditions
{
    public int firstTurnOfPlayer;

    [XmlAttribute("Special")]
    public int special;
    [XmlAttribute("Gold")]
    public int gold;
    [XmlAttribute("Silver")]
    public int silver;
}
