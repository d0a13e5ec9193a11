/*
 * Ties a tutorial step to a backpack module found by configuration at Awake. The condition is
 * fulfilled once that module sits in a rack whose owner is not a Backpack. The step is
 * re-evaluated each time the module changes rack. While the step is open, battle selection is
 * disabled, the backpack is shown, the module's first input is hard-locked, and the module is
 * shown as hovered.
 */
using UnityEngine;

public class TutorialSequenceSpecificityBackpack : TutorialSequenceSpecificity
{
	[SerializeField]
	private SelectableGroup _selectableGroupBattle;

	[SerializeField]
	private ModuleConfiguration _moduleConfiguratioBackpackModule;

	private Module _backpackModule;

	public void Awake()
	{
		// Looked up by configuration across the whole squad, backpack included; if none matches, the
		// condition stays unfulfilled.
		_backpackModule = BasicManager<RunManager>.instance.currentRun.playerSquad.Modules(includeBackpack: true).Find((Module x) => x.Configuration == _moduleConfiguratioBackpackModule);
		if ((bool)_backpackModule)
		{
			_backpackModule.SocketPlacement.ChangedRack.AddListener(OnPotionRackChange);
		}
		else
		{
			Debug.LogError("Backpack module not found");
		}
	}

	public override bool IsConditionFulfilled
	{
		get
		{
			if ((bool)_backpackModule)
			{
				// For example, the module in the backpack rack gives false, and moving it to a
				// character's rack gives true.
				return !(_backpackModule.SocketPlacement.Rack.Owner is Backpack);
			}
			return false;
		}
	}

	public override void OnStartTutorialSequence()
	{
		base.OnStartTutorialSequence();
		// Blocks battle selection until OnCloseTutorialSequence re-enables it.
		_selectableGroupBattle.IsSelectable = false;
		BasicManager<RunManager>.instance.currentRun.backpack.DontShowBackpack = false;
		// The lock applies only when the module has at least one input.
		if ((bool)_backpackModule && _backpackModule.inputJackConfig.inputs.Count > 0)
		{
			_backpackModule.inputJackConfig.inputs[0].lockConfig.IsHardLocked = true;
		}
		if ((bool)_backpackModule && _backpackModule.RepresentationConfig.PhysicalRepresentation() is ModulePhysicalRepresentation modulePhysicalRepresentation)
		{
			modulePhysicalRepresentation.IsMouseOver = true;
		}
		// Evaluated at once, in case the module is already outside the backpack.
		tutorialSequence.RefreshFulfilmentStatus();
	}

	private void OnPotionRackChange(ModuleRack formerRack, ModuleRack newRack)
	{
		tutorialSequence.RefreshFulfilmentStatus();
	}

	public override void OnCloseTutorialSequence()
	{
		base.OnCloseTutorialSequence();
		_selectableGroupBattle.IsSelectable = true;
	}

	/// <summary>
	/// Removes the rack-change listener added in Awake.
	/// </summary>
	public void OnDestroy()
	{
		if ((bool)_backpackModule)
		{
			_backpackModule.SocketPlacement.ChangedRack.RemoveListener(OnPotionRackChange);
		}
	}
}
