/*
 * Keeps the global time scale in step with a UI slider and a saved integer setting. On enable it
 * reads the stored setting (default 0), applies it and moves the slider to it. Only then does it
 * start listening, so that slider assignment does not reach the handler that saves. On disable it
 * stops listening.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameSpeedSlider : UIElement
{
    public const string GameSpeedPlayerPrefsKey = "GameSpeed";
    [SerializeField] private Slider _slider = null;

    protected override void OnEnable()
    {
        base.OnEnable();

        var gameSpeed = PlayerPrefs.GetInt(GameSpeedPlayerPrefsKey, 0);

        SetGameSpeed(gameSpeed);

        _slider.value = gameSpeed;

        _slider.onValueChanged.AddListener(OnSliderValueChanged);
    }

    protected override void OnDisable()
    {
        _slider.onValueChanged.RemoveListener(OnSliderValueChanged);

        base.OnDisable();
    }

    private void OnSliderValueChanged(float value)
    {
        // The slider can report fractional values, so rounding maps them to a setting; for example
        // 1.6 becomes 2, which then selects 1.8x.
        var gameSpeedSettingValue = Mathf.RoundToInt(value);
        PlayerPrefs.SetInt(GameSpeedPlayerPrefsKey, gameSpeedSettingValue);

        SetGameSpeed(gameSpeedSettingValue);
    }

    /// <summary>
    /// Any value other than 1 or 2, such as 0 or a saved 5, falls back to normal speed 1x.
    /// </summary>
    private void SetGameSpeed(int gameSpeed)
    {
        if (gameSpeed == 1)
        {
            Time.timeScale = 1.4f;
        }
        else if (gameSpeed == 2)
        {
            Time.timeScale = 1.8f;
        }
        else
        {
            Time.timeScale = 1f;
        }
    }
}
