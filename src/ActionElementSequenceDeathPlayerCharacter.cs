using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Replaces the base death flow for player characters. It clears temporary effects, shows an
/// unconscious message with the character's name, removes charge, marks the character dead, and
/// fires the death hook between two delays. If HP is still at or below zero after subsequences, it
/// drops the character's turns and destroys the upcoming turn object. It shows a second message
/// when another player character in the squad is still up. No kill count is kept, and the character
/// object is not destroyed.
/// </summary>
public class ActionElementSequenceDeathPlayerCharacter:ActionElementSequenceCharacterDeath
{
	private PlayerCharacter PlayerCharacter => IHasHPConfig as PlayerCharacter;
	protected override System.Collections.IEnumerator Content()
	{
		
		if (PlayerCharacter is IHasStatusEffects statusEffectOwner)
		{
			statusEffectOwner.StatusEffectBucket.RemoveTemporaryStatusEffects();
		}
		// The name is passed as a one-entry dictionary mapping $NAME$, built by appending to an
		// empty dictionary.
		BasicManager<MessagingManager>.instance.CreateScreenMessage(BasicManager<ScreenManager>.instance.GetScreen(ScreenModeRight.battle), MessageType.action, this, "message-unconscious",
			new Dictionary<string, string>().Append(new KeyValuePair<string, string>("$NAME$", PlayerCharacter.Name())).ToDictionary(x => x.Key, x => x.Value), 4);
		
		PlayerCharacter.ChargeConfig.RemoveCharge();
		HPConfig.IsDead = true;
		
		if (Timing().beforeResolution > 0)
		{
			yield return StartCoroutine(BasicManager<TimingManager>.instance.WaitForSeconds(Timing().beforeResolution));
		}
		BasicManager<HookManager>.instance.afterCombatantDeath.Invoke(this);
		
		if (Timing().beforeResolution > 0)
		{
			yield return StartCoroutine(BasicManager<TimingManager>.instance.WaitForSeconds(Timing().beforeResolution));
		}
		if (subSequences.Count > 0) yield return StartCoroutine(ResolveSubsequences());
		if ( HPConfig.CurrentHP <= 0) 
		{
			BasicManager<BattleManager>.instance.CurrentTurn().turnOrderConfig.RemoveTurnsOfCombatant(PlayerCharacter);
			if (PlayerCharacter.TurnSystem.UpcomingTurn)
			{
				UnityEngine.Object.Destroy(PlayerCharacter.TurnSystem.UpcomingTurn.gameObject);
			}

			// IsDead was already set above, so the dying character itself never satisfies this
			// check.
			if (PlayerCharacter.Squad.Characters().Any(x =>
				    x is PlayerCharacter && !x.HPConfig.IsDead))
			{
				BasicManager<MessagingManager>.instance.CreateScreenMessage(BasicManager<ScreenManager>.instance.GetScreen(ScreenModeRight.battle), MessageType.action, this, "message-unconscious2",
					null, 4);
			}
		}
		
		if (Timing().beforeResolution > 0)
		{
			yield return StartCoroutine(BasicManager<TimingManager>.instance.WaitForSeconds(Timing().beforeResolution));
		}
		if (subSequences.Count > 0) yield return StartCoroutine(ResolveSubsequences());
	}
}
