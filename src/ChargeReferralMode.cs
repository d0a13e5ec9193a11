/*
 * Modes for referring to a charge: scope, take away or duplicate.
 */
using UnityEngine;

public enum ChargeReferralMode
{
    scope,
    takeAway,
    duplicate
}
