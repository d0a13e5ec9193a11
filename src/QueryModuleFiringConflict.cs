/*
 * Lets the player pick one of a set of conflicting modules, which serve as the candidates. Content
 * registers the query with InputManager, fires the target and ability change events, waits each
 * frame for HasSelected, then unregisters.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class QueryModuleFiringConflict : QueryTargetModule
{
	[field: SerializeField]
	public List<Module> ConflictingModules { get; set; }

	public override List<ITargetable> PossibleTargets => ConflictingModules.Cast<ITargetable>().ToList();

	public override void Start()
	{
		base.Start();
		base.name = "Module Firing Query Sequence";
	}

	protected override IEnumerator Content()
	{
		BasicManager<InputManager>.instance.StartQueryTargetingModule(this);
		BasicManager<SequenceQueue>.instance.TargetQueryChanged.Invoke();
		BasicManager<SequenceQueue>.instance.AbilityQueryChanged.Invoke();
		while (!HasSelected)
		{
			yield return null;
		}
		BasicManager<InputManager>.instance.StopQueryTargetingModule();
	}
}
