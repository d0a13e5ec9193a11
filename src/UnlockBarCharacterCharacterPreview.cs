/*
 * Shows a progress bar for a locked character that a progression cycle unlocks. The slider holds
 * that cycle's score as a fraction of its completion score. Visibility and slider value follow
 * progression, cycle and selection changes, and OnDestroy removes each of those listeners for
 * every manager that is still valid.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockBarCharacterCharacterPreview : UIElement
{
	[SerializeField]
	private CharacterPreview _preview;

	[SerializeField]
	private Slider _slider;

	public PlayerCharacterConfiguration Character => _preview.Character;

	/// <summary>
	/// Searched anew on each access: returns the first cycle whose data unlocks this character, or
	/// null if none does.
	/// </summary>
	private GameCycle CycleForUnlock => BasicManager<ProgressionManager>.instance.Cycles.Find((GameCycle x) => x.CycleData.characterToUnlock == Character);

	public override bool IsVisible()
	{
		// A module scope of 0 hides the bar in any unlock mode.
		if (BasicManager<ScopeManager>.instance.ModuleScope != 0)
		{
			if (BasicManager<ScopeManager>.instance.UnlockMode == UnlockMode.Unlocks && Character.IsLocked() && CycleForUnlock != null)
			{
				// A cycle with no score yet shows the bar only while it is the current cycle; any
				// positive score shows it.
				if (CycleForUnlock.CurrentScore <= 0)
				{
					return CycleForUnlock.IsCurrentCycle;
				}
				return true;
			}
			return false;
		}
		return false;
	}

	public override void Start()
	{
		base.Start();
		BasicManager<ProgressionManager>.instance.CycleChanged += RefreshVisibility;
		BasicManager<ProgressionManager>.instance.progressionChanged.AddListener(RefreshVisibility);
		BasicManager<ProgressionManager>.instance.progressionChanged.AddListener(RefreshSliderValue);
		BasicManager<PlayerCharacterSelectionManager>.instance.SelectionChanged += RefreshVisibility;
		BasicManager<PlayerCharacterSelectionManager>.instance.SelectionChanged += RefreshSliderValue;
		RefreshSliderValue();
	}

	protected float SliderValue()
	{
		// A score of 3 out of 12 gives 0.25.
		return (float)CycleForUnlock.CurrentScore / (float)CycleForUnlock.ScoreToComplete;
	}

	protected void RefreshSliderValue()
	{
		if (CycleForUnlock != null)
		{
			_slider.value = SliderValue();
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		if (BasicManager<ProgressionManager>.IsInstanceValid)
		{
			BasicManager<ProgressionManager>.instance.CycleChanged -= RefreshVisibility;
			BasicManager<ProgressionManager>.instance.progressionChanged.RemoveListener(RefreshVisibility);
			BasicManager<ProgressionManager>.instance.progressionChanged.RemoveListener(RefreshSliderValue);
		}
		if (BasicManager<PlayerCharacterSelectionManager>.IsInstanceValid)
		{
			BasicManager<PlayerCharacterSelectionManager>.instance.SelectionChanged -= RefreshVisibility;
			BasicManager<PlayerCharacterSelectionManager>.instance.SelectionChanged -= RefreshSliderValue;
		}
	}
}
