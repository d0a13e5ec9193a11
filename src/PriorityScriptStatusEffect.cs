/*
 * Base for status-effect priority scripts; it logs a warning at Start when no status effect is
 * assigned.
 */
using UnityEngine;

public abstract class PriorityScriptStatusEffect : PriorityScriptAbstract
{
	[SerializeField]
	protected StatusEffect _statusEffect;

	public void Start()
	{
		if (!_statusEffect)
		{
			Debug.LogWarning("[PriorityScriptStatusEffect] No status effect set", this);
		}
	}
}
