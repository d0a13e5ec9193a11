/*
 * Shows a module's toggle state through both the icon color and the sprite. Start subscribes
 * RefreshColor and RefreshSprite to turn changes and to the ability's toggled event. It then runs
 * both once, so the icon is correct before any event fires.
 */
using FMODUnity;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Serialization;
using UnityEngine.UI;
using UnityUtils;

public class TooltipModuleCollectorToggleIcon : BasicIcon, ISubordinateUI
{
	[FormerlySerializedAs("superordinateRepresentation")] [SerializeField] private BasicVisual _superordinateRepresentation;

	public Color colorRegular;
	public Color colorDischargeImpending;

	public Sprite spriteToggledOff;
	public Sprite spriteToggledOn;

	public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
	public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;
	public Module Module => RepresentedObject as Module;



	/// <summary>
	/// Requires the module's ability to be a ModuleAbilityWithToggle. For any other ability the
	/// cast gives null and this throws, as do Start and OnDestroy.
	/// </summary>
	public bool IsToggledOn()
	{
		return (Module.ModuleAbility as ModuleAbilityWithToggle).IsToggledOn;
	}



	public override void Start()
	{
		base.Start();

		BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(RefreshColor);
		BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(RefreshSprite);
		(Module.ModuleAbility as ModuleAbilityWithToggle).toggled.AddListener(RefreshColor);
		(Module.ModuleAbility as ModuleAbilityWithToggle).toggled.AddListener(RefreshSprite);
		
		RefreshColor();
		RefreshSprite();
	}

	protected void RefreshColor()
	{
		if (IsToggledOn())
		{
			// The toggled-on state uses the color field named for an impending discharge.
			image.color = colorDischargeImpending;
		}
		else
		{
			image.color = colorRegular;
		}
	}

	protected void RefreshSprite()
	{
		if (IsToggledOn())
		{
			image.sprite = spriteToggledOn;
		}
		else
		{
			image.sprite = spriteToggledOff;
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		// The battle manager listeners are removed only while a valid instance exists.
		if (BasicManager<BattleManager>.IsInstanceValid)
		{
			BasicManager<BattleManager>.instance.CurrentTurnChanged.RemoveListener(RefreshColor);
			BasicManager<BattleManager>.instance.CurrentTurnChanged.RemoveListener(RefreshSprite);
		}
		(Module.ModuleAbility as ModuleAbilityWithToggle).toggled.RemoveListener(RefreshColor);
		(Module.ModuleAbility as ModuleAbilityWithToggle).toggled.RemoveListener(RefreshSprite);
	}
}
