/*
 * At start, shows the hurt body sprite of the squad's second character. With only one character,
 * the sprite is left as it was.
 */
using UnityEngine;
using UnityEngine.UI;

public class GravitonicRiftSpriteCharacter2 : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;

    public void Start()
    {
        if (RunManager.instance.currentRun.playerSquad.Characters().Count > 1)
        {
            spriteRenderer.sprite =(RunManager.instance.currentRun.playerSquad.Characters()[1] as PlayerCharacter).PlayerCharacterConfiguration.SpriteBodyHurt; 
        }
    }
}
