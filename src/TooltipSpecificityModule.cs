/*
 * Tooltip behavior for a module. It hides the tooltip during reposition or wiring operations,
 * pauses the countdown while jacks are selected or repositioning is underway, and places the
 * tooltip as the socket demands. Start hooks socket, rack, focus and operation events to the
 * entity's visibility refresh and timer reset. OrderProperties arranges the property rows in the
 * layout group by their configured order.
 */
using FMODUnity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;
using UnityUtils;

public class TooltipSpecificityModule : TooltipSpecificity
{
	public Vector3 positionRegular;
	public Vector3 positionAlternative;
	public LayoutGroup LayoutGroupProperties;

	public virtual Module Module => RepresentedObject as Module;
	


	public override bool IsVisible()
	{
		return base.IsVisible() && !ModularScreen.instance.repositionController.CurrentRepositionOperation && !ModularScreen.instance.wiringController.CurrentWiringOperation;
	}

	public override bool OnAlternativePosition()
	{
		return Module.SocketPlacement.Socket && Module.SocketPlacement.Socket.PhysicalRepresentation().demandsAlternativeTooltipPosition;
	}



	public override bool ShouldCountDown
	{
		get
		{
			// The countdown pauses while any of the module's jacks is selected or the input
			// controller is repositioning.
			return !Module.ModuleWiring.HasSelectedJacks() && !BasicManager<InputManager>.instance.GameInputController.IsRepositioning;
		}
	}

	public override bool IgnoreTimer()
	{
		// The tutorial skips the timer only while a tutorial window is open. Modules not owned by
		// the player always skip it.
		return base.IgnoreTimer() ||
			(BasicManager<TutorialManager>.IsInstanceValid && BasicManager<TutorialManager>.instance.IsTutorialWindowOpen()) ||
			!Module.ModuleTrading.BelongsToPlayer;
	}



	public override void Start()
	{
		base.Start();
		Module.SocketPlacement.ChangedSocket += OnModuleSocketChange;
		Module.SocketPlacement.ChangedRack.AddListener(OnModuleRackChange);

		ModularScreen.instance.focusConfig.FocusChanged += tooltip.RefreshVisibility;
		ModularScreen.instance.repositionController.repositionOperationChanged.AddListener(tooltip.RefreshVisibility);
		ModularScreen.instance.wiringController.wiringOperationChanged.AddListener(tooltip.RefreshVisibility);

		ModularScreen.instance.repositionController.repositionOperationChanged.AddListener(tooltip.ResetTimer);
		ModularScreen.instance.wiringController.wiringOperationChanged.AddListener(tooltip.ResetTimer);

		name = $"Tooltip Module {Module.Configuration.name}";

		RefreshPosition();
	}

	private void OnModuleRackChange(ModuleRack formerRack, ModuleRack newRack)
	{
		tooltip.RefreshVisibility();
	}

	/// <summary>
	/// A socket change can alter visibility, so this refreshes visibility, restarts the timer and
	/// may switch between the regular and alternative positions.
	/// </summary>
	private void OnModuleSocketChange(SocketModule formerSocket, SocketModule newSocket, bool playSoundAndAnimations)
	{
		tooltip.RefreshVisibility();
		tooltip.ResetTimer();
		RefreshPosition();
	}

	protected void RefreshPosition()
	{
		if (OnAlternativePosition())
		{
			transform.localPosition = positionAlternative;
		}
		else
		{
			transform.localPosition = positionRegular;
		}
	}

	/// <summary>
	/// Rows with a status effect use that effect config's order, other property rows use their own
	/// field, and anything else gets order 0.
	/// </summary>
	public void OrderProperties()
	{
		List<Tuple<int, GameObject>> propertiesWithOrder = new List<Tuple<int, GameObject>>();

		for ( int i = 0; i < LayoutGroupProperties.transform.childCount; i++ )
		{
			var property = LayoutGroupProperties.transform.GetChild(i).gameObject;
			int order = 0;

			if ( property.GetComponent<TooltipSpecificityStatusEffectModule>() )
			{
				order = property.GetComponent<TooltipSpecificityStatusEffectModule>().StatusEffect.StatusEffectConfig.OrderInModuleTooltip;
			}
			else if ( property.GetComponent<TooltipModuleProperty>() )
			{
				order = property.GetComponent<TooltipModuleProperty>().OrderInModuleTooltip;
			}
			propertiesWithOrder.Add(new Tuple<int, GameObject>(order, property));
		}

		// Moving each row to the front in ascending order leaves the highest order first. Example:
		// orders 1, 5, 3 are moved as 1, 3, 5, giving a final order of 5, 3, 1. Rows with equal
		// order end up reversed relative to each other.
		foreach ( var property in propertiesWithOrder.OrderBy(x => x.Item1) )
		{
			property.Item2.transform.SetAsFirstSibling();
		}
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		if ( Module )
		{
			Module.SocketPlacement.ChangedSocket -= OnModuleSocketChange;
			Module.SocketPlacement.ChangedRack.RemoveListener(OnModuleRackChange);
		}
		if ( ModularScreen.instance )
		{
			ModularScreen.instance.focusConfig.FocusChanged -= tooltip.RefreshVisibility;
			ModularScreen.instance.repositionController.repositionOperationChanged.RemoveListener(tooltip.RefreshVisibility);
			ModularScreen.instance.wiringController.wiringOperationChanged.RemoveListener(tooltip.RefreshVisibility);

			ModularScreen.instance.repositionController.repositionOperationChanged.RemoveListener(tooltip.ResetTimer);
			ModularScreen.instance.wiringController.wiringOperationChanged.RemoveListener(tooltip.ResetTimer);
		}
	}
}
