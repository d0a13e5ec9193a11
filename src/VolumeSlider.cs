/*
 * Binds a slider to an FMOD bus volume and persists the value in PlayerPrefs under a configurable
 * key.
 */
using FMOD.Studio;
using FMODUnity;
using UnityEngine;
using UnityEngine.UI;

public class VolumeSlider : UIElement
{
    private const float DefaultVolume = 0.7f;
    /// <summary>
    /// The stored volume runs from 0 to 1 and the slider from 0 to 10. A stored 0.7 shows as 7, and
    /// dragging the slider to 5 saves and applies 0.5.
    /// </summary>
    private const float VolumeMultiplier = 10f;

    [SerializeField]
    private Slider _slider;
    [SerializeField]
    private string _busName;
    [SerializeField]
    private string _playerPrefsKey;

    private Bus _fmodBus;

    private float FmodBusVolume
    {
        set => _fmodBus.setVolume(value);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        _fmodBus = RuntimeManager.GetBus(_busName);
        float volume = PlayerPrefs.GetFloat(_playerPrefsKey, DefaultVolume);
        FmodBusVolume = volume;
        _slider.minValue = 0;
        _slider.maxValue = VolumeMultiplier;
        _slider.value = volume * VolumeMultiplier;
        // Added after the slider value is set, so the initial assignment does not write the value
        // back.
        _slider.onValueChanged.AddListener(OnSliderValueChanged);
    }

    protected override void OnDisable()
    {
        _slider.onValueChanged.RemoveListener(OnSliderValueChanged);
        base.OnDisable();
    }

    private void OnSliderValueChanged(float value)
    {
        float realValue = value / VolumeMultiplier;
        PlayerPrefs.SetFloat(_playerPrefsKey, realValue);
        FmodBusVolume = realValue;
    }
}
