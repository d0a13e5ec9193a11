/*
 * Tints a module's icon to warn that a discharge is impending. DischargeImpending is re-evaluated
 * on every turn change, charge change and wiring change, and once at start. RefreshColor then
 * picks one of two colors from the result.
 */
using FMODUnity;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Serialization;
using UnityEngine.UI;
using UnityUtils;

public class TooltipModuleCollectorDischargeIcon : IconSpecificity, ISubordinateUI
{
	[FormerlySerializedAs("superordinateRepresentation")] [SerializeField] private BasicVisual _superordinateRepresentation;

	public Color colorRegular;
	public Color colorDischargeImpending;



	public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
	public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;
	public Module Module => RepresentedObject as Module;



	public bool DischargeImpending()
	{
		// A module whose owner is not an ICombatant never counts as impending. Example: the
		// owner's turn system is on the go, the charge is 2 and the wiring is insufficient, which
		// gives the warning color. A charge of 0 gives the regular color.
		ICombatant owner = Module.Owner() as ICombatant;

		return owner != null
			&& owner.TurnSystem.IsOnTheGo
			&& Module.ChargeConfig.CurrentChargeValue > 0
			&& !Module.ModuleWiring.IsSufficientlyWiredForProperActivation();
	}



	public override void Start()
	{
		base.Start();
		
		BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(RefreshColor);

		Module.ChargeConfig.ChargeValueChanged += RefreshColor;
		Module.ModuleWiring.wiringChanged.AddListener(RefreshColor);

		RefreshColor();
	}



	protected void RefreshColor()
	{
		if (DischargeImpending())
		{
			_icon.image.color = colorDischargeImpending;
		}
		else
		{
			_icon.image.color = colorRegular;
		}
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		Module.ChargeConfig.ChargeValueChanged -= RefreshColor;
		// ModuleWiring may be null here, and in that case the listener removal is skipped.
		Module.ModuleWiring?.wiringChanged.RemoveListener(RefreshColor);

		if (BasicManager<BattleManager>.IsInstanceValid)
		{
			BasicManager<BattleManager>.instance.CurrentTurnChanged.RemoveListener(RefreshColor);
		}
	}
}
