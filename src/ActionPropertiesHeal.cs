/*
 * Adds no members to ActionProperties; the subclass type alone distinguishes it.
 */
using UnityEngine;

public class ActionPropertiesHeal : ActionProperties {

}
