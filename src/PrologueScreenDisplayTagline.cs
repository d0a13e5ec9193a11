/*
 * Adds no members to LocalizedDisplay; all of its behaviour is inherited.
 */
using UnityEngine;

public class PrologueScreenDisplayTagline : LocalizedDisplay
{
}
