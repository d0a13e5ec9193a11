/*
 * Counts whole seconds since the last player interaction: a repeating call adds one each second,
 * and every PlayerInteraction event resets the count to zero.
 */
using UnityEngine;

public class InputTimer : MonoBehaviour
{
    public float timeSinceLastInteraction;
    public void Start()
    {
        ResetInputTimer();
        BasicManager<InputManager>.instance.GameInputController.PlayerInteraction.AddListener(ResetInputTimer);
        InvokeRepeating(nameof(CountUp), 0, 1);
    }
    
    void ResetInputTimer()
    {
        timeSinceLastInteraction = 0;
    }

    public void CountUp()
    {
        timeSinceLastInteraction++;
    }
    
    public void OnDestroy()
    {
        // Skips unsubscribing when the input manager is already gone.
        if (BasicManager<InputManager>.IsInstanceValid)
        {
            BasicManager<InputManager>.instance.GameInputController.PlayerInteraction.RemoveListener(ResetInputTimer);
        }
    }
}
