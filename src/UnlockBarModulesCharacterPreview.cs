/*
 * Shows a module unlock bar for the character in the assigned preview. Enabling rebuilds one bit
 * per unlock requirement and subscribes to layout, cycle, progression and selection changes. Each
 * of these changes refreshes visibility and text color, and disabling removes the subscriptions.
 * The description takes the fully-unlocked color in AllUnlocked mode or when the character's
 * module unlocks are complete.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockBarModulesCharacterPreview : UnlockBarModulesAbstract
{
	[SerializeField]
	private CharacterPreview _preview;

	public PlayerCharacterConfiguration Character => _preview.Character;

	/// <summary>
	/// Needs a valid scope manager, non-zero module scope, a character with unlock data, and either
	/// AllUnlocked mode or an unlocked character.
	/// </summary>
	public override bool IsVisible()
	{
		// The bool conversion on Character is false when no character is set, and the
		// short-circuit then skips the later member accesses.
		if (BasicManager<ScopeManager>.IsInstanceValid && BasicManager<ScopeManager>.instance.ModuleScope != 0 && (bool)Character && Character.ModuleUnlockController.ModuleUnlockData.Count > 0)
		{
			if (BasicManager<ScopeManager>.instance.UnlockMode == UnlockMode.AllUnlocked)
			{
				return true;
			}
			return (bool)Character && !Character.IsLocked();
		}
		return false;
	}

	/// <summary>
	/// AllUnlocked mode counts as fully unlocked whatever the character's real progress.
	/// </summary>
	protected bool IsFullyUnlocked()
	{
		if (BasicManager<ScopeManager>.IsInstanceValid && BasicManager<ScopeManager>.instance.UnlockMode == UnlockMode.AllUnlocked)
		{
			return true;
		}
		if ((bool)Character)
		{
			return Character.ModuleUnlockController.IsFullyUnlocked();
		}
		return false;
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		BasicManager<ScreenManager>.instance.screenLayoutChanged.AddListener(RefreshDisplay);
		if (BasicManager<ProgressionManager>.IsInstanceValid)
		{
			BasicManager<ProgressionManager>.instance.CycleChanged += RefreshDisplay;
			BasicManager<ProgressionManager>.instance.progressionChanged.AddListener(RefreshDisplay);
		}
		if (BasicManager<PlayerCharacterSelectionManager>.IsInstanceValid)
		{
			BasicManager<PlayerCharacterSelectionManager>.instance.SelectionChanged += RefreshDisplay;
		}
		// Bits are rebuilt on each enable, so a character change made while disabled is picked up.
		RedrawBits();
		RefreshDisplay();
	}

	public void RedrawBits()
	{
		// Clears the previous bits before creating new ones. With no character or no unlock
		// controller, the bar is left without bits.
		DestroyBits();
		if (!Character || !Character.ModuleUnlockController)
		{
			return;
		}
		for (int i = 0; i < Character.ModuleUnlockController.ModuleUnlockRequirements.Count; i++)
		{
			CreateBit();
		}
	}

	private void RefreshDisplay()
	{
		RefreshVisibility();
		RefreshTextColor();
	}

	private void RefreshTextColor()
	{
		if (IsFullyUnlocked())
		{
			_description.color = _colorFullyUnlocked;
		}
		else
		{
			_description.color = _colorDefault;
		}
	}

	protected void CreateBit()
	{
		// Each bit is parented to the layout group and gets a zeroed local position and rotation
		// with unit scale.
		GameObject obj = Object.Instantiate(bitPrefab, layoutGroup);
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
		obj.transform.localScale = Vector3.one;
		Bits.Add(obj.GetComponent<UIElement>());
		// Only bits carrying the selection-screen preview component get a link back to this bar
		// and the character; the UIElement is added to Bits either way.
		if (obj.GetComponent<ProgressBarBitUnlockModuleSelectionScreenPreview>() != null)
		{
			ProgressBarBitUnlockModuleSelectionScreenPreview component = obj.GetComponent<ProgressBarBitUnlockModuleSelectionScreenPreview>();
			component.UnlockBar = this;
			component.Character = Character;
		}
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		if (BasicManager<ScreenManager>.IsInstanceValid)
		{
			BasicManager<ScreenManager>.instance.screenLayoutChanged.RemoveListener(RefreshDisplay);
		}
		if (BasicManager<ProgressionManager>.IsInstanceValid)
		{
			BasicManager<ProgressionManager>.instance.CycleChanged -= RefreshDisplay;
			BasicManager<ProgressionManager>.instance.progressionChanged.RemoveListener(RefreshDisplay);
		}
		if (BasicManager<PlayerCharacterSelectionManager>.IsInstanceValid)
		{
			BasicManager<PlayerCharacterSelectionManager>.instance.SelectionChanged -= RefreshDisplay;
		}
	}
}
