/*
 * Shows the on sprite while this component is enabled and the off sprite while it is disabled.
 */
using UnityEngine;

public class SkillUIWeaponFireSwitch : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;
    public Sprite spriteOn;
    public Sprite spriteOff;

    public void OnEnable()
    {
        spriteRenderer.sprite = spriteOn;
    }

    public void OnDisable()
    {
        spriteRenderer.sprite = spriteOff;
    }
}
