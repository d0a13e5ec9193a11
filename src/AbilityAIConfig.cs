/*
 * Pairs an ability with one flag about its owner's positive charge.
 */
using UnityEngine;

public class AbilityAIConfig : Basic
{
    public Ability ability;
    public bool benefitsFromOwnerReceivingPositiveCharge;
}
