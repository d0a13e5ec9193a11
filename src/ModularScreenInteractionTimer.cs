/*
 * Counts seconds since the modular screen's focus last changed, adding the fixed timestep on every
 * physics tick and resetting to zero on each FocusChanged event, so IsOverTimingThreshold reports
 * idle time beyond timingThreshold.
 */
using UnityEngine;
using UnityEngine.Events;

public class ModularScreenInteractionTimer : MonoBehaviour
{
    public float timeSinceLastInteraction = 0;
    public float timingThreshold = 0;

    public bool IsOverTimingThreshold => timeSinceLastInteraction > timingThreshold;

    public void Start()
    {
        ModularScreen.instance.focusConfig.FocusChanged += ResetTimer;
    }

    public void ResetTimer() => timeSinceLastInteraction = 0;

    public void FixedUpdate()
    {
        timeSinceLastInteraction += Time.fixedDeltaTime;
    }

    public void OnDestroy()
    {
        if (ModularScreen.instance)
            ModularScreen.instance.focusConfig.FocusChanged -= ResetTimer;
    }
}
