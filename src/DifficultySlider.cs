/*
 * Links a UI slider to the difficulty manager: the slider position is the index of the current
 * difficulty configuration, and moving the slider selects the configuration at that index.
 */
using UnityEngine;
using UnityEngine.UI;

public class DifficultySlider : UIElement, IHasFMODSound
{
	public Slider slider;

	[SerializeField]
	private FMODSoundConfig fMODSoundConfig;

	public FMODSoundConfig SoundConfig => fMODSoundConfig;

	public override void Start()
	{
		base.Start();
		slider.value = BasicManager<DifficultyManager>.instance.DifficultyConfigurations.IndexOf(BasicManager<DifficultyManager>.instance.CurrentDifficultyConfiguration);
	}

	public void SetDifficulty(float value)
	{
		if (!BasicManager<DifficultyManager>.IsInstanceValid)
		{
			return;
		}
		// RoundToInt maps 1.4 to 1 and 1.6 to 2, and sends halves to the even index, so 2.5 gives
		// 2.
		BasicManager<DifficultyManager>.instance.CurrentDifficultyConfiguration = BasicManager<DifficultyManager>.instance.DifficultyConfigurations[Mathf.RoundToInt(value)];
		if (BasicManager<ScreenManager>.instance.CurrentScreenLayout != null && BasicManager<ScreenManager>.instance.CurrentScreenLayout.screenModeRight == ScreenModeRight.difficultySelection)
		{
			SoundConfig.Play("slide");
		}
	}
}
