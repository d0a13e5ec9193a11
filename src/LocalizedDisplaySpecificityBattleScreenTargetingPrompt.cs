/*
 * Fills the targeting prompt's dynamic content with the name and a module icon token of the rack
 * object whose action is asking for a target. The prompt shows only while a player character's
 * target query still awaits a manual choice. Start ties the owning localized display's visibility
 * and text refresh to screen-layout and target-query changes. OnDestroy removes these only for
 * managers that are still valid.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using TMPro;
using DG.Tweening;

public class LocalizedDisplaySpecificityBattleScreenTargetingPrompt : LocalizedDisplaySpecificity
{
	public override Dictionary<string, string> SpecificDynamicContent
	{
		get
		{	
			// Keys are added to the base content with Dictionary.Add, which throws if the base
			// already holds "$NAME$" or "$MODULEICON$".
			Dictionary<string, string> dynamicContent = base.SpecificDynamicContent;

			if (BasicManager<SequenceQueue>.instance.CurrentSequence)
			{
				QueryTargetCombatant queryTargetCombatant = BasicManager<SequenceQueue>.instance.CurrentSequence as QueryTargetCombatant;

				// The short-circuited chain ensures each link exists before the next is
				// dereferenced.
				if (queryTargetCombatant && queryTargetCombatant.TargetQuerySource && queryTargetCombatant.TargetQuerySource.Action && queryTargetCombatant.TargetQuerySource.Action.GetRackObject() != null )
				{
                    IRackObject rackObject = queryTargetCombatant.TargetQuerySource.Action.GetRackObject();
					if (rackObject != null)
					{
                        dynamicContent.Add("$NAME$", rackObject.Name());
                    }

					if (rackObject is Module)
					{
						// Wraps the lowercased moduleIcon name as "$" + name + "icon$".
						dynamicContent.Add("$MODULEICON$", "$" + (rackObject as Module).Configuration.moduleIcon.ToString().ToLower() + "icon$");
					}
					else 
					{
						// Non-module rack objects still get the key, set to an empty string.
						dynamicContent.Add("$MODULEICON$", "");
					}
				}
			}

			return dynamicContent;
		}
	}

	public override bool IsVisible()
	{
		// Both a current sequence and an active run are required; otherwise the prompt is hidden.
		if (BasicManager<SequenceQueue>.instance.CurrentSequence && BasicManager<RunManager>.instance.currentRun)
		{
			QueryTargetCombatant queryTargetCombatant = BasicManager<SequenceQueue>.instance.CurrentSequence as QueryTargetCombatant;

			// Hidden when the query targets automatically, when a target is already chosen, or
			// when the acting combatant is not a PlayerCharacter.
			return queryTargetCombatant != null && 
			!queryTargetCombatant.autoTargeting && !queryTargetCombatant.HasSelected && 
			queryTargetCombatant.TargetQuerySource.Action.Combatant is PlayerCharacter;
		}
		else
		{
			return false;
		}
	}

	public override void Start()
    {
		base.Start();
		// The listeners belong to _localizedDisplay, not to this component, so the display itself
		// re-evaluates on these events.
		BasicManager<ScreenManager>.instance.screenLayoutChanged.AddListener(_localizedDisplay.RefreshVisibility);

		BasicManager<SequenceQueue>.instance.TargetQueryChanged.AddListener(_localizedDisplay.RefreshVisibility);
		BasicManager<SequenceQueue>.instance.TargetQueryChanged.AddListener(_localizedDisplay.RefreshDisplayText);
    }

	public override void OnDestroy()
	{
		base.OnDestroy();

		if (BasicManager<ScreenManager>.IsInstanceValid)
		{
			BasicManager<ScreenManager>.instance.screenLayoutChanged.RemoveListener(_localizedDisplay.RefreshVisibility);
		}
        if (BasicManager<SequenceQueue>.IsInstanceValid)
        {
            BasicManager<SequenceQueue>.instance.TargetQueryChanged.RemoveListener(_localizedDisplay.RefreshVisibility);
            BasicManager<SequenceQueue>.instance.TargetQueryChanged.RemoveListener(_localizedDisplay.RefreshDisplayText);
        }
    }
}
