/*
 * A tooltip row describing a module's modification value, styled as amplification when the value
 * is positive and as reduction otherwise. Start hooks visibility to modification changes and both
 * color and sprite to value changes, then runs all three once so the row starts in a consistent
 * state. OnDestroy removes the same three listeners if the module still exists.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Serialization;

public class TooltipModulePropertyModification : TooltipModuleProperty
{
	[SerializeField]
	private ModuleType _moduleTypeModifier;
    [SerializeField]
    private ModuleConfiguration _moduleConfigurationCoil;
    [SerializeField]
    private ModuleConfiguration _moduleConfigurationCondensator;

    [SerializeField]
	private Image _icon;
	[SerializeField]
	private TextMeshProUGUI _title;
	[SerializeField]
	private TextMeshProUGUI _description;
	[SerializeField]
	private Sprite _spriteAmplification;
	[SerializeField]
	private Sprite _spriteReduction;
	[SerializeField]
	private Color _colorAmplification;
	[SerializeField]
	private Color _colorReduction;

    public override bool IsVisible() 
    { 
        // Visible only for a nonzero value on a module that either is not of the modifier type or
        // is the coil configuration, and never on the condensator. Example: a modifier-type module
        // with value 2 is hidden unless it is the coil.
        if (this.Module.modificationConfig.modificationValue.GetValue() != 0 
            && (this.Module.Configuration.PrimaryType != _moduleTypeModifier || this.Module.Configuration == _moduleConfigurationCoil)
            && this.Module.Configuration != _moduleConfigurationCondensator)
		{
            return true;
        }
        return false;
    }
	
	public override void Start()
	{
		base.Start();
		this.Module.modificationConfig.ModificationChanged.AddListener(RefreshVisibility);
                this.Module.modificationConfig.modificationValue.valueChanged.AddListener(RefreshColor);
                this.Module.modificationConfig.modificationValue.valueChanged.AddListener(RefreshSprite);
		RefreshVisibility();
		RefreshColor();
		RefreshSprite();
	}

	private void RefreshColor()
	{
		// Zero falls to the reduction branch, although IsVisible returns false for zero.
		if (this.Module.modificationConfig.modificationValue.GetValue() > 0) 
                {
			_icon.color = _colorAmplification;
			_title.color = _colorAmplification;
			_description.color = _colorAmplification;
                }
                else 
                {
			_icon.color = _colorReduction;
			_title.color = _colorReduction;
			_description.color = _colorReduction;
                }
	}
	private void RefreshSprite()
	{
		if (this.Module.modificationConfig.modificationValue.GetValue() > 0) 
		{
			_icon.sprite = _spriteAmplification;
		}
		else 
		{
			_icon.sprite = _spriteReduction;
		}
	}

        public override void OnDestroy()
	{
		base.OnDestroy();

                if (this.Module)
                {
			this.Module.modificationConfig.ModificationChanged.RemoveListener(RefreshVisibility);
			this.Module.modificationConfig.modificationValue.valueChanged.RemoveListener(RefreshColor);
			this.Module.modificationConfig.modificationValue.valueChanged.RemoveListener(RefreshSprite);
                }
        }
}
