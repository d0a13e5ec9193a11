/*
 * Picks the image's sprite from a condition each time RefreshSprite runs: spriteOn when
 * conditionConfig is met, spriteOff otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModuleUIGravOutletLED : MonoBehaviour
{
    public Image image;
    public Sprite spriteOff;
    public Sprite spriteOn;
    public ConditionConfig conditionConfig;
    
    public void Start()
    {
    }

    protected void RefreshSprite()
    {
        if (this.conditionConfig.Met())
        {
            this.image.sprite = this.spriteOn;
        }
        else
        {
            this.image.sprite = this.spriteOff;
        }
    }

    public void OnDestroy()
    {
    }
}
