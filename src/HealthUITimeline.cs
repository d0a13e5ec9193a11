/*
 * HealthUI subclass with no members of its own; it inherits the HPConfig lookup.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthUITimeline : HealthUI {
}
