/*
 * Provides the shared base for happening stations that hold a module rack: it exposes the rack,
 * decides from the rack's contents whether the station can be exited, and moves a module out to
 * the player. By default GetReference returns null, GetTargets returns a one-entry list holding
 * null, and Use yields a single empty frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public abstract class HappeningSpecificityModuleStation : HappeningSpecificityStation,
	IHasModuleRack, IObjectReference
{
	[FormerlySerializedAs("moduleRack")]
	[SerializeField]
	protected ModuleRack _moduleRack;

	[FormerlySerializedAs("_animationCommandsOnTransmogrify")]
	[SerializeField]
	protected List<AnimationCommand> _animationCommandsOnAction = new List<AnimationCommand>();

	public ModuleRack ModuleRack
	{
		get
		{
			return _moduleRack;
		}
	}

	public bool IsModulePlaced()
	{
		return ModuleRack.Modules.Count > 0;
	}

	public override bool CanBeExited()
	{
		// The happening can be left only once the rack is empty, so any module on the station must
		// be taken first.
		return !IsModulePlaced();
	}

	public void TakeModuleFromStation(Module pickedModule)
	{
		PlayerCharacter character = ModularScreen.instance.focusConfig.Focusing as PlayerCharacter;
		// Prefers the focused player character's rack when it has a free socket for this module;
		// otherwise the squad receives it.
		if (character != null && character.ModuleRack.HasEmptySocket(pickedModule))
		{
			pickedModule.SocketPlacement.SetToRack(character.ModuleRack, ModuleSocketPlacement.PreferedPositionZaltavelal.right, true, true);
			return;
		}

		BasicManager<RunManager>.instance.currentRun.playerSquad.Receive(pickedModule, true, true);
	}

	public Basic GetProjectedReference(AbilityInstruction instruction, BasicSequence sequence = null)
	{
		return GetReference(sequence);
	}

	public virtual Basic GetReference(BasicSequence sequence = null)
    {
		return null;
    }

	public virtual List<Basic> GetTargets(BasicSequence sequence = null)
	{
		return new List<Basic>() { null };
	}

	public virtual IEnumerator Use()
    {
		yield return null;
    }
}
