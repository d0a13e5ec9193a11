/*
 * Base for module tooltip rows. OrderInModuleTooltip sets a row's place when
 * TooltipSpecificityModule.OrderProperties sorts the rows.
 */
using UnityEngine;
using UnityEngine.Localization;

public class TooltipModuleProperty : UIElement
{
	[SerializeField] protected TooltipEntity _tooltipModule;
	protected Module Module => _tooltipModule.RepresentedObject as Module;
	public int OrderInModuleTooltip;
}
